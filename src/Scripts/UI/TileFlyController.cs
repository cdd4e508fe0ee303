/*
 * Shows a random number from 0 to 10 and moves the tile right at 100 units per second, sending it
 * from beyond 2000 back to about -2000. It also spins clockwise at 100 degrees per second.
 */
using UnityEngine;
using TMPro;


public class TileFlyController : MonoBehaviour
{
    public TextMeshProUGUI Text;
    float angle;

    void Start()
    {
        Text.text = Random.Range(0, 11).ToString();
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition += new Vector3(Time.deltaTime * 100.0f, 0, 0);
        if (transform.localPosition.x > 2000)
        {
            transform.localPosition -= new Vector3(2000 * 2.0f, 0, 0);
        }

        transform.rotation = Quaternion.Euler(0, 0, angle);
        angle -= 100.0f * Time.deltaTime;
    }
}

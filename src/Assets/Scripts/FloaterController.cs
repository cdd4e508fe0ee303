/*
 * Animates a floating text label: StartFly or StartFlyTarget sets a start point and an offset,
 * then each frame moves the label linearly along that offset while fading its alpha from 1 to 0,
 * deactivating it after one second. Value sets the shown text and needs Awake to have fetched the
 * text component first.
 */
using UnityEngine;
using TMPro;

public class FloaterController : MonoBehaviour
{
    private TextMeshProUGUI Text;
    private float CurrentTime;
    private Vector3 Initial;
    private Vector3 Diff;

    private string _Value;
    public string Value
    {
        set
        {
            _Value = value;
            Text.text = _Value;
        }

        get
        {
            return _Value;
        }
    }

    private void Awake()
    {
        Text = GetComponent<TextMeshProUGUI>();
    }

    private void Update()
    {
        CurrentTime += Time.deltaTime;
        transform.localPosition = Initial + Diff * CurrentTime;
        // Alpha is 1 minus elapsed seconds, so 0.25 s gives 0.75 and it reaches zero at one
        // second.
        Text.color = new Color(1, 1, 1, 1 - CurrentTime);
        if (CurrentTime > 1)
        {
            gameObject.SetActive(false);
        }
    }

    public void StartFly(bool random = true)
    {
        CurrentTime = 0;
        Vector3 mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);
        // z is overwritten after conversion, so the world depth stays fixed whatever the camera
        // distance.
        mousePos.z = 76;
        transform.position = mousePos;
        Initial = transform.localPosition;   

        if (random)
        {
            // Random.Range with int bounds excludes the max, so x drifts -100 to 99 and y rises
            // 100 to 299.
            Diff = new Vector3(transform.localPosition.x + Random.Range(-100, 100), transform.localPosition.y + 200 + Random.Range(-100, 100), transform.localPosition.z) - Initial;
        } else
        {
            Diff = new Vector3(transform.localPosition.x, transform.localPosition.y + 200, transform.localPosition.z) - Initial;
        }
        // Zeroing z keeps the label at its depth while it flies.
        Diff.z = 0;
    }

    public void StartFlyTarget(Vector3 target)
    {
        CurrentTime = 0;
        transform.localPosition = target;
        Initial = transform.localPosition;
        Diff = new Vector3(transform.localPosition.x, transform.localPosition.y + 200, transform.localPosition.z) - Initial;
        Diff.z = 0;
    }
}

using UnityEngine;
using UnityEngine.UI;

public class NarratorController : MonoBehaviour
{
    public Image Image;
    public Sprite[] MouthSprites;
    private float LastTime;

    // Start is called before the first frame update
    void Start()
    {
        LastTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        float dTime = Time.time - LastTime;
        if (dTime > 0.1f)
        {
            LastTime = Time.time;
            Image.sprite = MouthSprites[Random.Range(0, MouthSprites.Length)];
        }      
    }
}

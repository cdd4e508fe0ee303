using UnityEngine;
using UnityEngine.UI;
using TMPro;

// A row of the achievements dialog
public class AchievementItemController : MonoBehaviour
{
    public Image Background;
    public Sprite[] Sprites; // One per achievement type
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Description;
}

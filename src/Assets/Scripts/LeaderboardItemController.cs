/*
 * Fills one leaderboard row from a FacebookManager entry. Set stores the entry, and UpdateUI
 * writes the name, ordinal position and score. It then asks FacebookManager to download the
 * friend's profile picture, which a callback assigns to Icon.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LeaderboardItemController : MonoBehaviour {

    public Image Icon;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Position;
    public TextMeshProUGUI Score;

    GameController _GameController;
    GameController GameController
    {
        get
        {
            if (_GameController == null)
            {
                _GameController = Camera.main.GetComponent<GameController>();
            }
            return _GameController;
        }
    }

    FacebookManager.LeaderboardEntry Entry;

    // Use this for initialization
    void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Set(FacebookManager.LeaderboardEntry entry)
    {
        Entry = entry;
        UpdateUI();
    }

    public void UpdateUI()
    {
        Name.text = Entry.Name;

        // Entry positions are zero-based, so the entry at position 0 is shown as the ordinal of 1.
        Position.text = Utils.AddOrdinalSuffice(Entry.Position + 1);
        
        // The entry's score is passed through Utils.DecompressScore before it is formatted.
        Score.text = Utils.NumberToString(Utils.DecompressScore(Entry.Score), false);
        
        FacebookManager fb = Archon.Instance.FacebookManager;
        
        fb.DownloadFriendProfilePic(Entry.ID, Entry.Url, (Sprite sprite) => {
            Icon.sprite = sprite;
        });
    }
}

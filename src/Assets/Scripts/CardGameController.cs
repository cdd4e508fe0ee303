/*
 * Runs a one-pick card game. StartGame turns every card face down and enables it. The first
 * CardPressed then locks all cards, reveals the picked one as a random unlocked item, grants one
 * of that item, saves, and closes the dialog after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardGameController : DialogController 
{
	public Sprite[] CardSprites;
	public Button[] Cards;

	/// <summary>
	/// Index of the picked card. -1 means nothing has been picked since StartGame, and only then
	/// will CardPressed act.
	/// </summary>
	int Selected = -1;

	static GameController _GameController = null;
	/// <summary>
	/// Fetched once from the main camera and cached in a static field that every instance shares.
	/// </summary>
	static GameController GameController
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

	public void StartGame()
	{
		Selected = -1;
		foreach (var card in Cards)
		{
			card.interactable = true;
			card.GetComponent<Image>().sprite = CardSprites[0];
		}
	}

    public static int GetTotalItemsUnlocked()
    {
        var data = Archon.Instance.GameData;
        int count = 0;
        foreach (var unlock in data.ItemUnlocks)
        {
            if (unlock)
            {
                count++;
            }
        }
        return count;
    }

    public void CardPressed(int which)
	{
		if (Selected >= 0) return;

		var data = Archon.Instance.GameData;

		foreach (var card in Cards)
		{
			card.interactable = false;
		}

		Selected = which;
		Cards[which].GetComponent<Image>().sprite = CardSprites[1];
		
		// Gathers unlocked ids by position, so a set flag at index 3 yields (eItem)3. At least one
		// flag must be set, because the integer Random.Range below returns 0 to Count-1 and
		// indexes this list.
		var available = new System.Collections.Generic.List<eItem>();
		int index = 0;
		foreach (var unlocked in data.ItemUnlocks)
		{
			if (unlocked) available.Add((eItem)index);
			index++;
		}

		int awarded = UnityEngine.Random.Range(0,available.Count);

		CardController cc = Cards[which].GetComponent<CardController>();
		cc.Set(available[awarded]);
		
		GameController.BuyItem((int)available[awarded], 1, false);
		Archon.Instance.SaveGame();

		Utils.RunAfterDelay(this, 2, () => {
			// Close the dialog after period
			Show(false);
		});

		AudioManager.Instance.PlaySound(AudioManager.SFX_TAP2);
		AudioManager.Instance.PlaySound(AudioManager.SFX_WON);
	}


}

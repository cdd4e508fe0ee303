/*
 * Holds one tile of the memory game. Set puts an item sprite on the tile, hides it by switching
 * TurnedPanel off and clears Matched. TurnCard reveals the tile with a Pulse animation, and
 * ResetCard hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchCardController : MonoBehaviour 
{
	public Image Icon;
	public GameObject TurnedPanel;

	private bool _Matched;
	public bool Matched
	{
		get
		{
			return _Matched;
		}
		set
		{
			_Matched = value;
		}
	}

    static GameController _GameController = null;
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

    public void Set(int item)
	{
        Icon.sprite = GameController.ItemSprites[item];
		_Matched = false;
		TurnedPanel.SetActive(false);
	}

	/// <summary>
	/// Matched is left unchanged here; MemoryGameController ignores presses on matched cards.
	/// </summary>
	public void ResetCard()
	{
		TurnedPanel.SetActive(false);
	}

	public void TurnCard()
	{
		TurnedPanel.SetActive(true);

		var anim = GetComponent<Animator>();
		anim.SetTrigger("Pulse");
	}


}

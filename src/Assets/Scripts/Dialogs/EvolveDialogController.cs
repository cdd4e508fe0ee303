/*
 * Explains what evolving costs and gives, and asks for a second press before it evolves. OnEnable
 * checks the two evolution powerups in the shared game data to choose which shield or powerup
 * button to show. Refresh then rebuilds the description and clears the press counter that
 * EvolvePressed uses for confirmation.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EvolveDialogController : DialogController {

	public TextMeshProUGUI Description;
	public Button EvolveButton;
	public Button PowerupButton;
    public GameObject InsuranceShield;
    public GameObject ProtectedShield;

	/// <summary>
	/// Number of Evolve presses since the last Refresh. Zero means the next press only shows the
	/// confirmation warning.
	/// </summary>
	private int Count;

	// Use this for initialization
	void Start() {
		this.Refresh();
	}

    void OnEnable() {
		this.UpdatePowerupButton();
    }

	public void UpdatePowerupButton() {
        GameData gameData = Archon.Instance.GameData;

        // A timer value of exactly -100 is read as that powerup being in effect. Protection is
        // checked first, so when both are set only the protected shield is shown. The powerup
        // button is hidden whenever either one is in effect.
        if (gameData.PowerupTimers[(int)ePowerup.EvolutionProtection] == -100f ||
		    gameData.PowerupTimers[(int)ePowerup.EvolutionInsurance] == -100f) {
			if (gameData.PowerupTimers[(int)ePowerup.EvolutionProtection] == -100f) {
				ProtectedShield.SetActive(true);
				InsuranceShield.SetActive(false);
			} else if (gameData.PowerupTimers[(int)ePowerup.EvolutionInsurance] == -100f) {
				ProtectedShield.SetActive(false);
				InsuranceShield.SetActive(true);
			}
			this.PowerupButton.gameObject.SetActive(false);
		} else {
			this.PowerupButton.gameObject.SetActive(true);
			InsuranceShield.SetActive(false);
			ProtectedShield.SetActive(false);
		}

		// Refreshes the description so its protection sentence matches the shields that were just
		// chosen.
		this.Refresh();
    }

	public void Refresh() {
		GameData gameData = Archon.Instance.GameData;
		if (gameData.TotalCookies >= EvolutionManager.GetNextEvolutionCost(-1)) {
			this.EvolveButton.interactable = true;

			string text = string.Empty;
			// The count of evolutions available decides both the opening sentence and the benefit
			// text passed to GetEvolutionText.
			int evolutions = EvolutionManager.GetMaxPossibleEvolutions();
			if (evolutions > 1) {
				text += "You have earned enough cookies to evolve your cookie mastery " + evolutions + " times. ";
			} else {
				text += "You have earned enough cookies to evolve your cookie mastery to the next level. ";
			}

			// Protection is checked before Insurance, matching the shield choice in
			// UpdatePowerupButton.
			if (gameData.PowerupTimers[(int)ePowerup.EvolutionProtection] == -100f) {
				text += "All of your banked cookies are protected. ";
			} else if (gameData.PowerupTimers[(int)ePowerup.EvolutionInsurance] == -100f) {
				text += "30% of your banked cookies are protected, but you will lose the rest to evolve. ";
			} else {
				text += "You will lose all of your banked cookes to evolve. ";
			}

			text += "You will lose all buildings, upgrades and mods. " +
                "Achievements, powerups and coins will NOT be reset. " +
                "Evolving unlocks extra features, gives you cheaper items, mods and upgrades, as well as the following benefits:\n" +
				"<b>" + EvolutionManager.GetEvolutionText(evolutions) + "</b>.\n\n";
			this.Description.text = text;
		} else {
			this.EvolveButton.interactable = false;

			string text = "You have not earned enough cookies to evolve your cookie mastery to the next level." +
                "\n\n";
			text += "To evolve 1 time you will need an additional " + Utils.NumberToString(EvolutionManager.GetNextEvolutionCost(gameData.CurrentEvolution) - gameData.TotalCookies, false) + " cookies.\n";
			this.Description.text = text;
		}

		// Each value is the cost of an evolution further ahead minus the banked cookies. A value
		// of zero or less means that many evolutions are already affordable, and a positive value
		// is printed as the shortfall.
		double need1 = EvolutionManager.GetNextEvolutionCost(gameData.CurrentEvolution + 1) - gameData.TotalCookies;
        double need2 = EvolutionManager.GetNextEvolutionCost(gameData.CurrentEvolution + 2) - gameData.TotalCookies;
        double need3 = EvolutionManager.GetNextEvolutionCost(gameData.CurrentEvolution + 3) - gameData.TotalCookies;

		string furtherEvolutionsText = string.Empty;
		if (need1 <= 0) {
			furtherEvolutionsText += "You will evolve a 2nd time.\n";
		} else {
			furtherEvolutionsText += "To evolve 2 times you will need an additional " + Utils.NumberToString(need1, false) + " cookies.\n";
		}

		if (need2 <= 0) {
			furtherEvolutionsText += "You will evolve a 3rd time.\n";
		} else {
			furtherEvolutionsText += "To evolve 3 times you will need an additional " + Utils.NumberToString(need2, false) + " cookies.\n";
		}

        if (need3 <= 0) {
			furtherEvolutionsText += "You will evolve a 4th time.\n";
		} else {
			furtherEvolutionsText += "To evolve 4 times you will need an additional " + Utils.NumberToString(need3, false) + " cookies.\n";
		}

        // A line for a 5th evolution is added only from evolution 4 onward, and a line for a 6th
        // only from evolution 15 onward.
        if (gameData.CurrentEvolution >= 4) {
            double need4 = EvolutionManager.GetNextEvolutionCost(gameData.CurrentEvolution + 4) - gameData.TotalCookies;
            if (need4 <= 0) {
			    furtherEvolutionsText += "You will evolve a 5th time.\n";
		    } else {
			    furtherEvolutionsText += "To evolve 5 times you will need an additional " + Utils.NumberToString(need4, false) + " cookies.\n";

            }
        }

        if (gameData.CurrentEvolution >= 15) {
            double need5 = EvolutionManager.GetNextEvolutionCost(gameData.CurrentEvolution + 5) - gameData.TotalCookies;
            if (need5 <= 0) {
			    furtherEvolutionsText += "You will evolve a 6th time.\n";
		    } else {
			    furtherEvolutionsText += "To evolve 6 times you will need an additional " + Utils.NumberToString(need5, false) + " cookies.\n";

            }
        }

		this.Description.text += furtherEvolutionsText;

		// Any refresh, including the one from OnEnable, cancels a pending confirmation, so
		// reopening the dialog needs two presses again.
		this.Count = 0;
	}

    public void EvolvePressed() {
		AudioManager.Instance.PlaySound(AudioManager.SFX_TAP, -1, 0f, false);
		GameData gameData = Archon.Instance.GameData;
		// Presses do nothing while the cookies fall short. Otherwise the first press swaps in the
		// warning and the second calls Evolve.
		if (gameData.TotalCookies >= EvolutionManager.GetNextEvolutionCost(-1)) {
			if (this.Count == 0) {
				this.Description.text = "Click the Evolve Now button again only if you are sure that you would like to evolve, otherwise click the Back button to cancel.";
			} else {
				this.GameController.Evolve();
			}
			this.Count++;
		}
    }

    public void PowerupButtonPressed() {
        this.GameController.ShowPowerupsDialog();
        // Opens the powerups dialog already scrolled to the end of its list.
        this.GameController.PowerupsDialog.ScrollToBottom();
    }
}

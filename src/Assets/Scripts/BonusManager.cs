/*
 * Holds a fixed table of bonus awards, each with a message, a numeric value and a relative weight,
 * and picks one at random with odds in proportion to its weight. Callers read the returned Bonus's
 * Which and Value to decide what to grant.
 */
using UnityEngine;

public class BonusManager {

	/// <summary>
	/// Chance is a relative weight, not a percentage: an entry's odds are its Chance divided by the
	/// sum of all Chances.
	/// </summary>
	public class Bonus {
		public int Which;
		public string Description;
		public float Value;
		public int Chance;
		public Bonus(int which, string description, float value, int chance) {
			this.Which = which;
			this.Description = description;
			this.Value = value;
			this.Chance = chance;
		}
	}

	public static Bonus[] Bonuses = new Bonus[] {
		new Bonus(0, "Its sunny in cookie land today, you are awarded 10% of your current banked cookies!", 0.1f, 40),
		new Bonus(1, "You won the cookie lottery, you are awarded 25% of your current banked cookies!", 0.25f, 15),
		new Bonus(2, "The great cookie archon glanced your way, you are awarded 5 minutes of cookies!", 5f, 40),
		new Bonus(3, "The great cookie archon has smiled on you today, you are awarded 10 minutes of cookies!", 10f, 20),
		new Bonus(4, "Its cookie party time in cookie land today, you are awarded 30 minutes of cookies!", 30f, 10),
		new Bonus(5, "A glitch in the powerup code has awarded you the Time Bomb powerup!", 0f, 10),
		new Bonus(6, "For your continued support for the cause you have been awarded the Time Chaos powerup!", 0f, 15),
		new Bonus(7, "The great cookie archon believes in you and has awarded you the Cookie Apprentice powerup!", 0f, 8),
		new Bonus(8, "The great cookie archon is in a strange mood and has awarded you the Cookie Master powerup!", 0f, 10),
		new Bonus(9, "You won the local coin shop raffle, you are awarded 5 coins!", 10f, 3),
		new Bonus(10, "You won the local coin shop raffle, you are awarded 10 coins!", 10f, 1)
	};

	/// <summary>
	/// Walks the table twice: first summing weights (172 for the table above), then finding the
	/// entry whose cumulative range holds a draw from 0 to total-1. For example, a draw of 50
	/// passes entry 0 (0-39) and lands in entry 1 (40-54).
	/// </summary>
	public static BonusManager.Bonus GetRandomBonus() {
		int totalChance = 0;
		foreach (Bonus bonus in BonusManager.Bonuses) {
			totalChance += bonus.Chance;
		}

		int rand = Random.Range(0, totalChance);
		int current = 0;
		foreach (Bonus bonus in BonusManager.Bonuses) {
			if (rand < current + bonus.Chance) {
				return bonus;
			}
			current += bonus.Chance;
		}

		// Reached only when every Chance is zero: the draw is then 0 and no range contains it.
		return BonusManager.Bonuses[0];
	}
}

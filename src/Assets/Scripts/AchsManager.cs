/*
 * Defines every achievement in one static table, turns entries into display text and unlocks them
 * by comparing each entry's Threshold1 with current progress. An achievement's id is its position
 * in the Achievements array, and the same position indexes the flag list
 * GameData.AchievementUnlocks, so the two must stay in step. CheckforAchievementUnlocks tests
 * every locked entry in one pass. AwardAchievement unlocks a single id without any test. Both set
 * the flag, add the coin reward and may show a popup, then save, refresh the achievements dialog
 * and play two sounds. All state is static, so callers need no instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AchsManager
{
	/// <summary>
	/// The constructor does nothing, because every member is static and both tables are filled by
	/// their static initialisers.
	/// </summary>
	public AchsManager()
	{
	}
	
	#region Objects
	/// <summary>
	/// Looked up lazily from the main camera on first use and cached in _GameController. If
	/// GetComponent finds nothing, the field stays null and the lookup runs again on the next
	/// access. It supplies CPS, TotalItems, the popup and the achievements dialog used below.
	/// </summary>
	private static GameController GameController
	{
		get
		{
			if (_GameController == null)
				_GameController = Camera.main.GetComponent<GameController>();
			return _GameController;
		}
	}

	/// <summary>
	/// Static cache behind GameController, so one lookup serves every static method.
	/// </summary>
	private static GameController _GameController = null;
	#endregion

	#region Achievement Structure

	// ----------------------------------------------------
	// + Structure
	// ----------------------------------------------------
	public class Achievement
	{
		/// <summary>
		/// Display title; the default is always replaced, because the only constructor assigns it.
		/// </summary>
		public string Name = "NOT SET";
		/// <summary>
		/// Chooses which progress value is compared. For every type except Misc, its integer value
		/// also indexes AchievementDescriptions, so the enum order must match that array's order.
		/// </summary>
		public eAchievementType Type;
		/// <summary>
		/// Meaning depends on Type. For ItemCount it is the item index used with data.ItemCounts
		/// and ItemsManager.GetItem (0 Fingers to 12 Warp in the list above). For Misc it is an
		/// eMiscAchievement value. The other types in the table set it to 0 and never read it.
		/// </summary>
		public int Target = 0;
		/// <summary>
		/// Limit compared with &gt;= against the progress value. It is stored as a double, which
		/// holds values as large as the 1e75 cookie tier. Misc entries skip it during unlock
		/// checks, which use hard-coded limits instead.
		/// </summary>
		public double Threshold1 = 0;
		/// <summary>
		/// Coins added to data.CoinBalance on unlock, doubled when Archon.WebOnly is true; for
		/// example, Reward 5 adds 10 coins in that case.
		/// </summary>
		public int Reward = 0;
		
		/// <summary>
		/// Parameters follow the column order of the table rows: type, target, threshold, reward,
		/// name.
		/// </summary>
		public Achievement( eAchievementType type, int target, double thresh1, int reward, string name)
		{
			Type = type;
			Target = target;
			Threshold1 = thresh1;
			Reward = reward;
			Name = name;
		}
	}
	#endregion

	#region Data
	// ----------------------------------------------------
	// + Data
	// ----------------------------------------------------
	public static string[] AchievementDescriptions = 
	{
		// Total Cookies
		"Created {0} cookies.",
		// CPS
		"Reached {0} cookies per second.",
		// Clicked cookies
		"You tapped {0} cookies.",
		// Cookies Spent
		"You have spent {0} cookies.",
		// Item count
		"You own {0} {1}s.",
		// Total item count
		"Built {0} items.",
		// Upgrades count
		"Purchased {0} upgrades.",
		// Mods count
		"Purchased {0} mods.",
		// Coins count
		"Earned {0} coins.",
		// Evolution count
		"Evolved {0} times.",
		// Time count
		"Played for more than {0} minutes.",
		// ePartnerMilestonesAchieved,
		string.Empty,
		// lives
		"You have saved {0} lives!"
	};

	// ----------------------------------------------------
	// Object types
	// 0 Fingers
	// 1 Pets
	// 2 Groves
	// 3 Software
	// 4 Recycle
	// 5 Solar
	// 6 Home Insulation
	// 7 Wind Turbine
	// 8 Nuclear
	// 9 Pyramids
	// 10 Aliens
	// 11 Colony
	// 12 Warp
	
	public static Achievement[] Achievements = 
	{	
		#region Total Cookies
		new Achievement(eAchievementType.TotalCookies, 0,    10,			2,      "Noob Pants"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e3,			1,      "Your First Grand"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e5,			1,      "Half a Million"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e6,			1,      "Your First Million"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e8,			1,      "Half a Billion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e9,			1,      "Your First Billion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e11,			1,      "Half a Trillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e12,			1,      "Your First Trillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e14,			2,      "Half a Quadrillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e15,			2,      "Your First Quadrillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e17,			2,      "Half a Quintillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e18,			2,      "Your First Quintillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e20,			3,      "Half a Sextillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e21,			3,      "Your First Sextillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e23,			3,      "Half a Septillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e24,			3,      "Your First Septillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e26,			4,      "Half an Octillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e27,			4,      "Your First Octillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e29,			4,      "Half a Nonillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e30,			4,      "Your First Nonillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e32,			4,      "Half a Decillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e33,			5,      "Your First Decillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e35,			5,      "Half an Undecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e36,			5,      "Your First Undecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e38,			5,      "Half a Duodecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e39,			5,      "Your First Duodecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e41,			6,      "Half a Tredecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e42,			6,      "Your First Tredecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e44,			6,      "Half a Quattuordecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e45,			6,      "Your First Quattuordecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e47,			6,      "Half a Quindecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e48,			7,      "Your First Quindecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e50,			7,      "Half a Sexdecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e51,			7,      "Your First Sexdecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e53,			7,      "Half a Septendecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e54,			7,      "Your First Septendecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e56,			8,      "Half an Octodecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e57,			8,      "Your First Octodecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e59,			8,      "Half a Novemdecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e60,			8,      "Your First Novemdecillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e62,			8,      "Half a Vigintillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e63,			9,      "Your First Vigintillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e65,			9,      "Half an Unvigintillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e66,			9,      "Your First Unvigintillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e68,			9,      "Half a Duovigintillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e69,			10,      "Your First Duovigintillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e71,			10,      "Half a Tresvigintillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e72,			10,      "Your First Tresvigintillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    5e74,			10,      "Half a Quattuorvigintillion"),
		new Achievement(eAchievementType.TotalCookies, 0,    1e75,			10,      "Your First Quattuorvigintillion"),
		#endregion

		#region CPS
	 	new Achievement( eAchievementType.CPS,0,	1,   		 1,    "Noob Baker" ),
	 	new Achievement( eAchievementType.CPS,0,	100,   		 1,    "Warming Up" ),
	 	new Achievement( eAchievementType.CPS,0,	1e3,   		 1,    "Its All About Cookies" ),
	 	new Achievement( eAchievementType.CPS,0,	1e4,  		 1,    "Slightly Impressive" ),
		new Achievement( eAchievementType.CPS,0,	1e5,  		 1,    "Here`s a Cookie" ),
	 	new Achievement( eAchievementType.CPS,0,	1e6,  		 1,    "Now We`re Talking" ),
		new Achievement( eAchievementType.CPS,0,	1e7,  		 1,    "Cookie Smash" ),
	 	new Achievement( eAchievementType.CPS,0,	1e8,  		 1,    "Bag Them Up" ),
	 	new Achievement( eAchievementType.CPS,0,	1e9,  		2,    "Feed The World" ),
		new Achievement( eAchievementType.CPS,0,	1e10,		 2,    "Archon Raised an Eyebrow" ),
	 	new Achievement( eAchievementType.CPS,0,	1e11,		 2,    "Full Speed Ahead" ),
	 	new Achievement( eAchievementType.CPS,0,	1e12,		3,    "Cookie Apprentice" ),
	 	new Achievement( eAchievementType.CPS,0,	1e13,		 3,    "Stress Free" ),
	 	new Achievement( eAchievementType.CPS,0,	1e14,		 3,    "Cookie Monster" ),
		new Achievement( eAchievementType.CPS,0,	1e15,		 3,    "Cookie Overload" ),
	 	new Achievement( eAchievementType.CPS,0,	1e16,		 3,    "Archon is Hiring" ),
	 	new Achievement( eAchievementType.CPS,0,	1e17,		 3,    "Approaching Light Speed" ),
	 	new Achievement( eAchievementType.CPS,0,	1e18,		3,    "Firing Boosters" ),
		new Achievement( eAchievementType.CPS,0,	1e19,		 3,    "Warp Speed" ),
	 	new Achievement( eAchievementType.CPS,0,	1e20,		4,    "Cookie Master" ),
		new Achievement( eAchievementType.CPS,0,	1e21,		 4,    "Archon Seems Pleased" ),
	 	new Achievement( eAchievementType.CPS,0,	1e22,		5,    "World of Cookies" ),
		new Achievement( eAchievementType.CPS,0,	1e23,		 5,    "1e22 is so Fast!" ),
	 	new Achievement( eAchievementType.CPS,0,	1e24,		6,    "Warp 5" ),
		new Achievement( eAchievementType.CPS,0,	1e25,		 6,    "Invisibly Fast" ),
		new Achievement( eAchievementType.CPS,0,	1e26,		7,    "Archon is Watching" ),
	 	new Achievement( eAchievementType.CPS,0,	1e27,		 7,    "You Wrote The Book" ),
	 	new Achievement( eAchievementType.CPS,0,	1e28,		 8,    "Warp 9" ),
		new Achievement( eAchievementType.CPS,0,	1e29,		 8,    "Warp 10" ),
		new Achievement( eAchievementType.CPS,0,	1e30,		9,    "Archon is Impressed" ),
	 	new Achievement( eAchievementType.CPS,0,	1e31,		 9,    "Master of Masters" ),
		new Achievement( eAchievementType.CPS,0,	1e32,		10,    "Famous" ),
		#endregion

		#region Clicked Cookies
		new Achievement( eAchievementType.ClickedCookies,0,	1000,   		    1,    "Sore Fingers" ),
		new Achievement( eAchievementType.ClickedCookies,0,	100000,   		    1,    "Guitar Fingers" ),
		new Achievement( eAchievementType.ClickedCookies,0,	1e6,   			    1,    "Finger Olympics" ),
		new Achievement( eAchievementType.ClickedCookies,0,	1e9,  			    1,    "Hardened Fingers" ),
		new Achievement( eAchievementType.ClickedCookies,0,	1e12,  			    2,    "Shredded Fingers" ),
		new Achievement( eAchievementType.ClickedCookies,0,	1e15,  			    2,    "Taptastic" ),
		new Achievement( eAchievementType.ClickedCookies,0,	1e18,  			    2,    "Tapmania" ),
		new Achievement( eAchievementType.ClickedCookies,0,	1e21,  			    2,    "Thousand Fingers" ),
		new Achievement( eAchievementType.ClickedCookies,0,	1e24,  			    3,    "Cookie Fingers" ),
		new Achievement( eAchievementType.ClickedCookies,0,	1e27,  			    3,    "Tap Master" ),
		#endregion

		#region Cookies Spent
		new Achievement( eAchievementType.CookiesSpent, 0,	1e3,   		 1,    "Splash The Cash" ),
		new Achievement( eAchievementType.CookiesSpent, 0,	1e6,   		 1,    "Big Spender" ),
		new Achievement( eAchievementType.CookiesSpent, 0,	1e9,  		 1,    "Charitable" ),
		new Achievement( eAchievementType.CookiesSpent, 0,	1e12,		 2,    "Economic Growth" ),
		new Achievement( eAchievementType.CookiesSpent, 0,	1e15,		 2,    "GDP Booster" ),
		new Achievement( eAchievementType.CookiesSpent, 0,	1e18,		 3,    "Feeding The Poor" ),
		new Achievement( eAchievementType.CookiesSpent, 0,	1e21,		 3,    "Feeding The Rich" ),
		new Achievement( eAchievementType.CookiesSpent, 0,	1e24,		 3,    "Cleared The Debt!" ),
		new Achievement( eAchievementType.CookiesSpent, 0,	1e27,		 4,    "Man With No Arms" ),
		new Achievement( eAchievementType.CookiesSpent, 0,	1e30,		 4,    "Magic Money Tree" ),
		#endregion

		#region Item Count
		//   Fingers
		new Achievement(eAchievementType.ItemCount, 0,    1,    		1,    "Testing The Wind" ),
		new Achievement(eAchievementType.ItemCount, 0,    10,    		1,    "Two Hands" ),
		new Achievement(eAchievementType.ItemCount, 0,    50,    		1,    "Many Fingers" ),
		new Achievement(eAchievementType.ItemCount, 0,    100,    		1,    "Pianist" ),
		new Achievement(eAchievementType.ItemCount, 0,    200,    		2,    "Finger Puppets" ),
		new Achievement(eAchievementType.ItemCount, 0,    300,    		2,    "Poke Street" ),
		new Achievement(eAchievementType.ItemCount, 0,    400,    		2,    "Finger Army" ),
		new Achievement(eAchievementType.ItemCount, 0,    500,    		3,    "Max Fingers" ),
		
		//   Pets
		new Achievement(eAchievementType.ItemCount, 1,    1,    		1,   "Shes Mine" ),
		new Achievement(eAchievementType.ItemCount, 1,    10,   		1,   "Ten For Tea" ),
		new Achievement(eAchievementType.ItemCount, 1,    50,    		2,   "Shopping!" ),
		new Achievement(eAchievementType.ItemCount, 1,    100,    		2,   "Bingo Meeting"),
		new Achievement(eAchievementType.ItemCount, 1,    200,    		2,   "On a March" ),
		new Achievement(eAchievementType.ItemCount, 1,    300,    		3,   "For The Cause" ),
		
		//  Trees
		new Achievement(eAchievementType.ItemCount, 2,    1,    		1,    "A Cute Sapling" ),
		new Achievement(eAchievementType.ItemCount, 2,    10,    		1,    "A Few Good Trees" ),
		new Achievement(eAchievementType.ItemCount, 2,    50,    		2,    "Hugs All Round" ),
		new Achievement(eAchievementType.ItemCount, 2,    100,    		2,    "Treemania" ),
		new Achievement(eAchievementType.ItemCount, 2,    200,    		2,    "The Wailing Woods" ),
		new Achievement(eAchievementType.ItemCount, 2,    300,    		3,    "The Dark Forest" ),
		
		//  Software
		new Achievement(eAchievementType.ItemCount, 3,    1,   		1,    "Lone Coder" ),
		new Achievement(eAchievementType.ItemCount, 3,    10,    		1,    "Indies R Us" ),
		new Achievement(eAchievementType.ItemCount, 3,    50,    		2,    "Telecommute Works" ),
		new Achievement(eAchievementType.ItemCount, 3,    100,   		2,    "Got an Office" ),
		new Achievement(eAchievementType.ItemCount, 3,    200,   		2,    "AAA" ),
		new Achievement(eAchievementType.ItemCount, 3,    300,   		3,    "Got a Publisher!" ),
		
		//  Recycling
		new Achievement(eAchievementType.ItemCount, 4,    1,  		1,    "Makes One Smile" ),
		new Achievement(eAchievementType.ItemCount, 4,    10,    		1,    "Tins From Tins" ),
		new Achievement(eAchievementType.ItemCount, 4,    50,    		2,    "Green Toilet Roll" ),
		new Achievement(eAchievementType.ItemCount, 4,    100,    		2,    "Yesterdays Newspapers" ),
		new Achievement(eAchievementType.ItemCount, 4,    200,    		3,    "Wrong Address" ),
		new Achievement(eAchievementType.ItemCount, 4,    300,    		4,   "Smelly Heap" ),
		
		//   Solar
		new Achievement(eAchievementType.ItemCount, 5,    1,    		1,   "Shiny" ),
		new Achievement(eAchievementType.ItemCount, 5,    10,    		1,   "Seen The Light" ),
		new Achievement(eAchievementType.ItemCount, 5,    50,    		1,   "Photovoltaic Buzz" ),
		new Achievement(eAchievementType.ItemCount, 5,    100,    		2,   "Energy Payback" ),
		new Achievement(eAchievementType.ItemCount, 5,    200,    		3,   "Driving The Grid" ),
		new Achievement(eAchievementType.ItemCount, 5,    300,    		4,   "Sea Of Panels" ),
		
		//  Home Insulation
		new Achievement(eAchievementType.ItemCount, 6,    1,    		1,   "Snug" ),
		new Achievement(eAchievementType.ItemCount, 6,    10,    		1,   "Cosy All Round" ),
		new Achievement(eAchievementType.ItemCount, 6,    50,    		2,   "Packed To The Rafters" ),
		new Achievement(eAchievementType.ItemCount, 6,    100,    		2,   "Filled The Gaps" ),
		new Achievement(eAchievementType.ItemCount, 6,    200,    		3,   "Max Density" ),
		new Achievement(eAchievementType.ItemCount, 6,    300,    		4,   "The Vacuum" ),
		
		//  Wind Turbine
		new Achievement(eAchievementType.ItemCount, 7,    1,    		1,    "A New Toy" ),
		new Achievement(eAchievementType.ItemCount, 7,    10,    		1,   "Drying Your Hair" ),
		new Achievement(eAchievementType.ItemCount, 7,    50,    		2,   "Watch Ya Head" ),
		new Achievement(eAchievementType.ItemCount, 7,    100,    		2,   "Wind Farm" ),
		new Achievement(eAchievementType.ItemCount, 7,    200,    		3,   "Community Wind" ),
		new Achievement(eAchievementType.ItemCount, 7,    300,    		4,   "Exceeding Betz Coefficient" ),
		
		//  Nuclear
		new Achievement(eAchievementType.ItemCount, 8,    1,    		1,   "Not In My Backyard" ),
		new Achievement(eAchievementType.ItemCount, 8,    10,    		1,   "Chain Reaction" ),
		new Achievement(eAchievementType.ItemCount, 8,    50,    		2,   "Understanding Neighbours" ),
		new Achievement(eAchievementType.ItemCount, 8,    100,    		3,   "Need More Desert" ),
		new Achievement(eAchievementType.ItemCount, 8,    200,    		4,   "Nervous Neighbours" ),
		new Achievement(eAchievementType.ItemCount, 8,    300,    		5,   "Widespread Panic" ),
		
		//   Pyramids
		new Achievement(eAchievementType.ItemCount, 9,    1,    		1,   "Disbelief" ),
		new Achievement(eAchievementType.ItemCount, 9,    10,    		1,   "Noice!" ),
		new Achievement(eAchievementType.ItemCount, 9,    50,    		2,   "The Hum!" ),
		new Achievement(eAchievementType.ItemCount, 9,    100,    		3,   "Cascade" ),
		new Achievement(eAchievementType.ItemCount, 9,    200,    		4,   "Free Energy" ),
		new Achievement(eAchievementType.ItemCount, 9,    300,    		6,   "The World Is Clapping" ),

		//  Aliens
		new Achievement(eAchievementType.ItemCount, 10,    1,   		1,   "Dont Panic" ),
		new Achievement(eAchievementType.ItemCount, 10,    10,    		2,   "Regular Visitors" ),
		new Achievement(eAchievementType.ItemCount, 10,    50,    		2,   "The Fleet Arrives" ),
		new Achievement(eAchievementType.ItemCount, 10,    100,   		3,   "Alien Knowledge" ),
		new Achievement(eAchievementType.ItemCount, 10,    200,   		4,   "They`ve Been Before" ),
		new Achievement(eAchievementType.ItemCount, 10,    300,   		7,   "One Race" ),
		
		//  Colony
		new Achievement(eAchievementType.ItemCount, 11,    1,   		1,    "Passed The Litmus Test" ),
		new Achievement(eAchievementType.ItemCount, 11,    10,    		1,   "Family Holidays" ),
		new Achievement(eAchievementType.ItemCount, 11,    50,    		2,   "Safe As Houses" ),
		new Achievement(eAchievementType.ItemCount, 11,    100,   		3,   "First City" ),
		new Achievement(eAchievementType.ItemCount, 11,    200,   		4,   "New World" ),
		new Achievement(eAchievementType.ItemCount, 11,    300,   		8,   "Mass Emigration" ),
		
		//  Warp
		new Achievement(eAchievementType.ItemCount, 12,    1,    		1,    "Prototype" ),
		new Achievement(eAchievementType.ItemCount, 12,    10,    		2,   "Chugging Along" ),
		new Achievement(eAchievementType.ItemCount, 12,    50,    		2,   "Maximum Suction" ),
		new Achievement(eAchievementType.ItemCount, 12,    100,   		4,   "Pencil Crises Averted" ),
		new Achievement(eAchievementType.ItemCount, 12,    200,    		5,   "Feeding The World" ),
		new Achievement(eAchievementType.ItemCount, 12,    300,   		10,   "World Peace" ),
		#endregion

		#region Total Item Count
		new Achievement( eAchievementType.TotalItemCount, 0,    10,    		1,    "Buy To Let" ),		
		new Achievement( eAchievementType.TotalItemCount, 0,    50,    		1,    "Own The Street" ),		
		new Achievement( eAchievementType.TotalItemCount, 0,    100,   		2,    "Small Collector" ),		
		new Achievement( eAchievementType.TotalItemCount, 0,    500,   		3,    "Own The Town" ),		
		new Achievement( eAchievementType.TotalItemCount, 0,    1000,   	4,    "Own The City" ),		
		new Achievement( eAchievementType.TotalItemCount, 0,    3000,  		5,    "Own The Country" ),
		#endregion
		
		#region Upgrades Count
		new Achievement( eAchievementType.UpgradesCount,  0,    1,    		1,    "Upgraded!" ),	
		new Achievement( eAchievementType.UpgradesCount,  0,    10, 		2,    "Price Of Progress" ),
		new Achievement( eAchievementType.UpgradesCount,  0,    50,   		3,    "Max Enhancement" ),		
		new Achievement( eAchievementType.UpgradesCount,  0,    100,		5,    "Everything Augmented" ),
		#endregion
		
		#region Mods Count
		new Achievement( eAchievementType.ModsCount,  0,    1,    				1,    "Dabbled" ),
		new Achievement( eAchievementType.ModsCount,  0,    20,    			2,    "Synergistic" ),			
		new Achievement( eAchievementType.ModsCount,  0,    50,    			3,    "Modologist" ),	
		new Achievement( eAchievementType.ModsCount,  0,    80,    			5,    "Kitted Out" ),
		#endregion
		
		#region Coins
		new Achievement(eAchievementType.Coins,       0,    50,    			1,    "Not Skint" ),			
		new Achievement(eAchievementType.Coins,       0,    100,    			1,    "Hills of Gold" ),			
		new Achievement(eAchievementType.Coins,       0,    500,    			2,    "Gold Digging" ),	
		new Achievement(eAchievementType.Coins,       0,    1000,    		2,    "Big Spender" ),		
		new Achievement(eAchievementType.Coins,       0,    5000,    		5,    "Millionaire!" ),				
		new Achievement(eAchievementType.Coins,       0,    10000,         20,    "Billionaire!" ),
		#endregion
		
		#region Evolutions
		new Achievement( eAchievementType.Evolutions, 0,    1,    			5,    "VIP" ),	
		new Achievement( eAchievementType.Evolutions, 0,    2,    			7,    "Town Leader" ),	
		new Achievement( eAchievementType.Evolutions, 0,    5,    			10,    "City Mayor" ),			
		new Achievement( eAchievementType.Evolutions, 0,    10,    			15,    "Regional Head" ),			
		new Achievement( eAchievementType.Evolutions, 0,    25,    			25,    "President" ),		
		new Achievement( eAchievementType.Evolutions, 0,    50,    			50,  "The World Leader" ),		
		new Achievement( eAchievementType.Evolutions, 0,    100,          75,  "A God" ),
		new Achievement( eAchievementType.Evolutions, 0,    500,    		100,  "God Of Gods!" ),
		#endregion
		
		#region Time
		new Achievement( eAchievementType.Time, 0,    30,    		1,    "The Rookie" ),		
		new Achievement( eAchievementType.Time, 0,    60,    		2,    "Part timer" ),		
		new Achievement( eAchievementType.Time, 0,    300,    		5,    "Welcome back" ),		
		new Achievement( eAchievementType.Time, 0,    600,    		10,    "Night owl" ),		
		new Achievement( eAchievementType.Time, 0,    3000,    	20,    "The Expert" ),		
		new Achievement( eAchievementType.Time, 0,    6000,    	50,    "Cookie Lover" ),		
		new Achievement( eAchievementType.Time, 0,    60000,        100,    "Player Royal" ),
		#endregion
		
		#region Misc
		new Achievement( eAchievementType.Misc, (int)eMiscAchievement.Rated,    500,           10,    "Done your bit for humanity" ),
		#endregion
		
		#region Lives
		new Achievement( eAchievementType.Lives, 0,    1e6,           5,    "Medic" ),
		new Achievement( eAchievementType.Lives, 0,    1e9,          10,    "Doctor" ),
		new Achievement( eAchievementType.Lives, 0,    1e10,         50,    "Hero" ),
		new Achievement( eAchievementType.Lives, 0,    1e11,        100,    "Saviour" ),
		#endregion
		
		#region Misc 2
		new Achievement( eAchievementType.Misc, (int)eMiscAchievement.Evo5,    0,           30,    "5th evolution" ),
		new Achievement( eAchievementType.Misc, (int)eMiscAchievement.Evo6,    0,           50,    "6th evolution" ),
		new Achievement( eAchievementType.Misc, (int)eMiscAchievement.FortuneCard,    10,          20,    "Fate shines on you" ),
		new Achievement( eAchievementType.Misc, (int)eMiscAchievement.HiLoCard,    0,           50,    "Free coins" ),
		new Achievement( eAchievementType.Misc, (int)eMiscAchievement.Bandit,    0,            5,    "One armed bandit" ),
		new Achievement( eAchievementType.Misc, (int)eMiscAchievement.Memory,    0,           25,    "Memory master" ),
		new Achievement( eAchievementType.Misc, (int)eMiscAchievement.Munch,    0,		     50,    "Munch munch" ),
		new Achievement( eAchievementType.Misc, (int)eMiscAchievement.Pole,    0,     		100,    "Pole dancer" )
		#endregion
	};
	#endregion

	/// <summary>
	/// Unlock flags are matched to entries only by position in Achievements. Inserting, removing or
	/// reordering rows therefore changes which entry each existing flag in
	/// GameData.AchievementUnlocks refers to. Appending rows at the end keeps earlier ids
	/// unchanged.
	/// </summary>
	public static int GetAchievementsCount()
	{
		return Achievements.Length;
	}

	/// <summary>
	/// Counts unlocked achievements by walking the table's length rather than the flag list's
	/// length. The flag list must therefore have at least Achievements.Length elements, or the
	/// indexing throws.
	/// </summary>
	public static int GetAchievementsEarntCount()
	{
		GameData data = Archon.Instance.GameData;
		int earnt = 0;
		for (int i = 0; i < Achievements.Length; i++)
		{
			if (data.AchievementUnlocks[i])
				earnt++;
		}
		return earnt;
	}

	/// <summary>
	/// Returns the entry by id with no range check; an id outside 0 to Length-1, such as the -1
	/// that FindWithTypeAndTarget returns on a miss, throws.
	/// </summary>
	public static Achievement GetAchievement(int id)
	{
		return Achievements[id];
	}

	/// <summary>
	/// Builds the player-facing text for one achievement. Most types fill the template that
	/// AchievementDescriptions holds at the type's integer value. Misc entries get fixed text
	/// chosen by Target instead. Returns null for a Misc target without a case.
	/// </summary>
	public static string GetDescription(int id)
	{
		var achievement = Achievements[id];
		eAchievementType type = achievement.Type;
		// The grouping of cases decides how Threshold1 is formatted, not which template is used;
		// every non-Misc branch still indexes the template by type.
		switch (type)
		{
			case eAchievementType.TotalCookies:
			case eAchievementType.CPS:
			case eAchievementType.ClickedCookies:
			case eAchievementType.CookiesSpent:
				// Large-valued types pass Threshold1 through Utils.NumberToString, so values such
				// as 1e24 reach the template as formatted text rather than a raw double.
				return string.Format(AchievementDescriptions[(int)type], Utils.NumberToString(achievement.Threshold1, false));
			case eAchievementType.ItemCount:
				// Fills both placeholders. {0} gets the formatted count and {1} gets the name of
				// the item at index Target, so "You own {0} {1}s." names item 2 for a Target of 2.
				return string.Format(AchievementDescriptions[(int)type], Utils.NumberToString(achievement.Threshold1, false), ItemsManager.GetItem(achievement.Target).Name);
			case eAchievementType.TotalItemCount:
			case eAchievementType.UpgradesCount:
			case eAchievementType.ModsCount:
			case eAchievementType.Coins:
			case eAchievementType.Evolutions:
			case eAchievementType.Time:
				// These small counts go to string.Format as the raw double; for example, a Time
				// threshold of 30 gives "Played for more than 30 minutes."
				return string.Format(AchievementDescriptions[(int)type], achievement.Threshold1);
			case eAchievementType.Lives:
				// Lives uses the same number formatting as the cookie types, since its thresholds
				// run from 1e6 to 1e11.
				return string.Format(AchievementDescriptions[(int)type], Utils.NumberToString(achievement.Threshold1, false));
			case eAchievementType.Misc:
				// Misc text ignores both the template table and Threshold1; each matching case
				// returns directly.
				switch (achievement.Target)
				{
					case (int)eMiscAchievement.Rated: return "Thanks for doing your bit!";
					case (int)eMiscAchievement.Evo5: return "Five simultaneous evolutions unlocked!";
					case (int)eMiscAchievement.Evo6: return "Six simultaneous evolutions unlocked!";
					case (int)eMiscAchievement.FortuneCard: return "Unlocked fortune card game!";
					case (int)eMiscAchievement.HiLoCard: return "Unlocked hi-lo card game!";
					case (int)eMiscAchievement.Bandit: return "Unlocked the one arm bandit!";
					case (int)eMiscAchievement.Memory: return "Unlocked memory master!";
					case (int)eMiscAchievement.Munch: return "Unlocked cookie munch!";
					case (int)eMiscAchievement.Pole: return "Unlocked granny pole dancing training!";
				}
					// Reached only when Target matches none of the cases above, leading to the
					// null return.
					break;
		}

		return null;
	}

	#region Check Unlock Achievements
	// ----------------------------------------------------
	// + Check Unlock
	// ----------------------------------------------------
	public static void CheckforAchievementUnlocks()
	{
		// Get some generic data
		var upgradesCount = UpgradesManager.GetTotalUpgradesOwned();
		// Upgrade and mod totals are read once before the loop, so every entry in this pass
		// compares against the same totals.
		int modsCount = ModsManager.GetTotalModsOwned();
		// Records whether anything unlocked, so saving, the dialog refresh and the sounds run once
		// per pass instead of once per achievement.
		bool awarded = false;

		GameData data = Archon.Instance.GameData;
		// This is the same List object as data.AchievementUnlocks, so setting an element here
		// writes straight into the game data.
		List<bool> Unlocks = data.AchievementUnlocks;
		// Do each achievement
		for (int a = 0; a < Achievements.Length; a++)
		{
			// Unlocked entries are skipped, so each achievement fires and pays its reward at most
			// once through this loop.
			if (!Unlocks[a])
			{
				Achievement achItem = Achievements[a];
				eAchievementType type = achItem.Type;
				// Set by the type-specific test below; Misc targets without a case leave it false.
				bool fire = false;

				// Each case compares one progress value with Threshold1 using >=, so reaching the
				// limit exactly counts; for example, TotalCookies of exactly 1000 unlocks "Your
				// First Grand".
				switch (type)
				{
					case eAchievementType.TotalCookies:
						if (data.TotalCookies >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.CPS:
						// CPS is read from the GameController component, not from GameData.
						if (GameController.CPS >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.ClickedCookies:
						if (data.TappedCookies >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.CookiesSpent:
						if (data.SpentCookies >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.ItemCount:
						// Target selects which item's count is checked, so data.ItemCounts needs
						// an element for every Target in the table, 0 through 12.
						if (data.ItemCounts[achItem.Target] >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.TotalItemCount:
						// Total items also comes from GameController rather than GameData.
						if (GameController.TotalItems >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.UpgradesCount:
						if (upgradesCount >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.ModsCount:
						if (modsCount >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.Coins:
						// Checked against the current coin balance, which rewards in this same
						// loop also raise. A reward paid for an earlier row in one pass can
						// therefore unlock a later Coins row in that same pass.
						if (data.CoinBalance >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.Evolutions:
						// Compares CurrentEvolution directly; a value of 5 satisfies the tiers
						// with Threshold1 1, 2 and 5.
						if (data.CurrentEvolution >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.Time:
						// PlayTime is treated as seconds and converted to minutes: 1800 seconds is
						// 30 minutes, which unlocks "The Rookie".
						if (TimeSpan.FromSeconds(data.PlayTime).TotalMinutes >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.Lives:
						// Builds a score worth 1e9 for each evolution reached plus up to 1e9 for
						// progress toward the next one. Example: CurrentEvolution 2, nextCost 1000
						// and TotalCookies 250 give a remaining fraction of 0.75. The score is
						// then 2e9 + 2.5e8 = 2.25e9. That passes Medic (1e6) and Doctor (1e9) but
						// not Hero (1e10).
						double nextCost = EvolutionManager.GetNextEvolutionCost();
						// Caps progress at the next cost, so once TotalCookies passes nextCost the
						// score stops at 1e9 times (CurrentEvolution + 1).
						double costProgress = data.TotalCookies > nextCost ? nextCost : data.TotalCookies;
						// Fraction of the next cost still missing: 1 with no cookies and 0 once
						// cookies reach the cost.
						double remainingProgress = (nextCost - costProgress) / nextCost;
						// The complement of the missing fraction adds the partial evolution on top
						// of the whole ones.
						double lifeScore = 1e9 * data.CurrentEvolution + 1e9 * (1 - remainingProgress);
						if (lifeScore >= achItem.Threshold1)
							fire = true;
						break;

					case eAchievementType.Misc:
						// Misc targets use hard-coded limits rather than Threshold1. Rated has no
						// case here, so this loop never unlocks it, though AwardAchievement can.
						switch (achItem.Target)
						{
							case (int)eMiscAchievement.Evo5:
								// Evo5 unlocks at CurrentEvolution 4 and Evo6 at 15. The other
								// evolution-based targets below use 2, 5, 8, 12 and 20.
								if (data.CurrentEvolution >= 4)
								{
									fire = true;
								}
								break;
							case (int)eMiscAchievement.Evo6:
								if (data.CurrentEvolution >= 15)
								{
									fire = true;
								}
								break;
							case (int)eMiscAchievement.FortuneCard:
								if (data.CurrentEvolution >= 2)
								{
									fire = true;
								}
								break;
							case (int)eMiscAchievement.HiLoCard:
								if (data.CurrentEvolution >= 5)
								{
									fire = true;
								}
								break;
							case (int)eMiscAchievement.Bandit:
								// Bandit is the only Misc target here tied to CPS rather than
								// CurrentEvolution; it fires once CPS reaches 10.
								if (GameController.CPS >= 10)
								{
									fire = true;
								}
								break;
							case (int)eMiscAchievement.Memory:
								if (data.CurrentEvolution >= 8)
								{
									fire = true;
								}
								break;
							case (int)eMiscAchievement.Munch:
								if (data.CurrentEvolution >= 12)
								{
									fire = true;
								}
								break;
							case (int)eMiscAchievement.Pole:
								if (data.CurrentEvolution >= 20)
								{
									fire = true;
								}
								break;
						}
						break;
				}

				// Fire.
				if (fire == true)
				{
					// The popup shows when the "hi_notes" option is missing or equals 1. Any other
					// value suppresses only the popup; the unlock and reward below still happen.
					if (data.Options.ContainsKey("hi_notes") ? data.Options["hi_notes"] == 1 : true)
						GameController.ShowAchievementPopup(a);

					// Setting the flag here makes later passes skip this entry and keeps its
					// reward from being paid again.
					Unlocks[a] = true;

					awarded = true;
					// Reward is doubled when Archon.WebOnly is true: a Reward of 20 adds 40 coins.
					data.CoinBalance += achItem.Reward * (Archon.WebOnly ? 2 : 1);
				}
			}
		}

		// Runs once after every entry has been checked. Several unlocks in one pass therefore
		// produce one save, one dialog refresh and one pair of sounds.
		if (awarded == true)
		{
			// Persists the changed flags and coin balance before the dialog shows the new values.
			Archon.Instance.SaveGame();
			GameController.AchievementsDialog.RefreshValues();

			AudioManager.Instance.PlaySound(AudioManager.SFX_ACHIEVEMENT);
			AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);
		}
	}

	/// <summary>
	/// Linear search that returns the first id whose Type and Target both match, or -1 if none
	/// does. For types whose rows all use Target 0, the result is the lowest tier; for example,
	/// (TotalCookies, 0) gives 0. Each Misc target in the table appears only once, so a Misc lookup
	/// names a single entry.
	/// </summary>
	public static int FindWithTypeAndTarget(eAchievementType type, int target)
	{
		for (int i = 0; i < Achievements.Length; i++)
		{
			if (Achievements[i].Type == type && Achievements[i].Target == target)
				return i;
		}

		return -1;
	}

	/// <summary>
	/// Unlocks one achievement without any threshold test. For that id it repeats the unlock steps
	/// of CheckforAchievementUnlocks, including a save, a dialog refresh and the sounds on every
	/// successful call. An id that is already unlocked does nothing, so the reward is never paid
	/// twice.
	/// </summary>
	public static void AwardAchievement(int id)
	{
		GameData data = Archon.Instance.GameData;
		// Read before the unlocked check, so an out-of-range id throws here even when nothing
		// would be awarded.
		var achievement = Achievements[id];

		if (!data.AchievementUnlocks[id])
		{
			// Same "hi_notes" rule as the batch check: a missing key or a value of 1 shows the
			// popup.
			if (data.Options.ContainsKey("hi_notes") ? data.Options["hi_notes"] == 1 : true)
				GameController.ShowAchievementPopup(id);

			data.AchievementUnlocks[id] = true;

			// Same doubling when Archon.WebOnly is true as in the batch check.
			data.CoinBalance += achievement.Reward * (Archon.WebOnly ? 2 : 1);

			// Each call saves at once, unlike the batch check, which saves once after its whole
			// pass.
			Archon.Instance.SaveGame();

			GameController.AchievementsDialog.RefreshValues();

			AudioManager.Instance.PlaySound(AudioManager.SFX_ACHIEVEMENT);
			AudioManager.Instance.PlaySound(AudioManager.SFX_COINS);
		}
	}
	#endregion
}

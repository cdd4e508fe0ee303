/*
 * Keeps a static table of upgrade definitions indexed by mod id, and tracks each mod's state in
 * Archon.Instance.GameData.ModStates, an int array whose positions line up with the table. Unlock
 * checks pick a rule by the eMod id range the id falls in, then compare game counters or item
 * counts against the entry's thresholds. CountUnlockedModsAndUnlock moves qualifying Locked
 * entries to Unlocked, and PurchaseMod marks one Purchased. Only Purchased entries feed
 * production: ApplyTapMod adds a tap bonus, CalculateModCookieMultiplier builds a global
 * multiplier, and ApplyMod scales one item's output by counts of other items. The main camera's
 * GameController supplies MinItems and CPS.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class ModsManager
{
	/// <summary>
	/// Found on first read from the component on Camera.main and cached in the static
	/// _GameController. The lookup runs again on any read while the cached field still compares
	/// equal to null. The property is read only by the cookie-flavour unlock check and by
	/// ApplyTapMod, so the main camera must be available by the time either runs.
	/// </summary>
	private static GameController GameController
	{
		get
		{
			if (_GameController == null)
			{
				// If no camera is tagged as the main camera, Camera.main is null and this call
				// throws a NullReferenceException.
				_GameController = Camera.main.GetComponent<GameController>();
			}

			return _GameController;
		}
	}
	
	/// <summary>
	/// Plain data record for one upgrade. HasEnoughToUnlock reads the two unlock counts differently
	/// per id range. Tapper ids use only MinorUnlockCount, against tapped cookies. Cookie flavours
	/// compare MainUnlockCount with total cookies and MinorUnlockCount with
	/// GameController.MinItems. Moon ids swap the roles, so MainUnlockCount is a grandma count and
	/// MinorUnlockCount is total cookies. Every other id compares the counts of MainItem and
	/// MinorItem.
	/// </summary>
	public class Mod
	{
		public eItem MainItem;
		/// <summary>
		/// eItem.Invalid means there is no second item. The generic checks then use a count of 0
		/// for it, so that half passes only when MinorUnlockCount is 0 or less.
		/// </summary>
		public eItem MinorItem;
		
		/// <summary>
		/// Name and Description are stored as given; nothing in this file reads them.
		/// </summary>
		public string Name;
		public string Description;
		
		/// <summary>
		/// Price before the evolution discount; GetModCost multiplies it by a factor that is at
		/// least 0.8.
		/// </summary>
		public double BaseCost;
		/// <summary>
		/// Held as a double so table thresholds as large as 1e23 fit. Depending on the id range, it
		/// is compared with an item count, TotalCookies or a grandma count.
		/// </summary>
		public double MainUnlockCount;
		/// <summary>
		/// Compared with tapped cookies, MinItems, total cookies or a minor item count, depending
		/// on the id range.
		/// </summary>
		public double MinorUnlockCount;
		
		/// <summary>
		/// In this file, only CalculateModCookieMultiplier reads it, and only for cookie-flavour
		/// ids, as percentage points: an Extra of 4 adds 0.04 to the multiplier once that mod is
		/// purchased. Every non-flavour row passes 0.
		/// </summary>
		public double Extra;
		
		/// <summary>
		/// Parameters arrive as main item, minor item, main threshold, minor threshold, extra,
		/// name, cost, description. This differs from the field declaration order, and each table
		/// row follows this constructor order.
		/// </summary>
		public Mod(eItem main, eItem minor, double min_main, double min_minor, double extra, string name, double cost, string description)
		{
			MainItem = main;
			MinorItem = minor;

			MainUnlockCount = min_main;
			MinorUnlockCount = min_minor;
			
			Name = name;
			Description = description;
			
			BaseCost = cost;
			Extra = extra;
		}
	};
	
	/// <summary>
	/// Every member is static, so an instance carries no state and this constructor does nothing.
	/// </summary>
	public ModsManager() // constructor
	{
	}
	
	//UnityEngine Controller
	static GameController _GameController = null;
	
	//Check overall count for mod states
	
	public static Mod GetMod(int id)
	{
		// Mod ids are array indices, and elsewhere eMod values are cast straight to indices into
		// both this table and ModStates, so the table order must match eMod order. An id outside 0
		// to Mods.Length - 1 throws IndexOutOfRangeException.
		return Mods[id];
	}
	
	public static int GetMaxMods()
	{
		// Number of table entries. The loops that walk ModStates use this as their bound, so
		// ModStates must hold at least this many entries.
		return Mods.Length;
	}
	
	public static int GetTotalModsOwned()
	{
		// Counts only Purchased states, so mods that are Unlocked but not bought are left out. An
		// empty table gives 0.
		int count = 0;
		
		GameData gameData = Archon.Instance.GameData;
		
		for(int i=0;i<Mods.Length;++i)
		{
			if(gameData.ModStates[i] == (int)eModState.Purchased)
				count++;
		}
		
		return count;
	}
	
	//Individual Mod stuff

	public static bool IsModOwned(int id)
	{
		GameData gameData = Archon.Instance.GameData;
		
		// True only for Purchased; an Unlocked mod that has not been bought returns false.
		if(gameData.ModStates[id] == (int)eModState.Purchased)
			return true;
			
		return false;
	}
	
	public static bool IsModUnlocked(int id)
	{
		GameData gameData = Archon.Instance.GameData;
		
		// Any state other than Locked counts as unlocked, so a Purchased mod also returns true
		// here.
		if(gameData.ModStates[id] == (int)eModState.Locked)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Decides whether a mod's requirements are met now, regardless of its stored state;
	/// CountUnlockedModsAndUnlock calls it only for Locked entries. The three id ranges are tested
	/// in order, and any id outside them falls through to the generic item-count rule. Such an id
	/// must therefore carry a real MainItem to index ItemCounts.
	/// </summary>
	public static bool HasEnoughToUnlock(int id)
	{
		GameData gameData = Archon.Instance.GameData;

		Mod mod = Mods[id];
		
		//Tapper
		if(id >= (int)eMod.FingerTap1 && id <= (int)eMod.FingerTap8)
		{
			// Tapper ids check only tapped cookies against MinorUnlockCount and never read
			// MainUnlockCount. A row built with a minor threshold of 1000 unlocks at 1000 tapped
			// cookies.
			if(gameData.TappedCookies >= mod.MinorUnlockCount)
			{
				return true;
			}
		}
		//Cookie flavours
		else if(id >= (int)eMod.Cookie1 && id <= (int)eMod.HazlenutCookies)
		{
			// Cookie flavours need total cookies of at least MainUnlockCount and
			// GameController.MinItems of at least MinorUnlockCount. A row built with 10000000 and
			// 5 needs 1e7 total cookies and MinItems of 5. A row with a minor threshold of 0
			// depends on total cookies alone while MinItems is at least 0.
			if(gameData.TotalCookies >= mod.MainUnlockCount
			   && GameController.MinItems >= mod.MinorUnlockCount)
			{
				return true;
			}
		}
		//Moon mods
		else if(id >= (int)eMod.Moon1 && id <= (int)eMod.Moon2)
		{
			// Moon ids swap the roles: MinorUnlockCount is the total-cookie threshold and
			// MainUnlockCount is the grandma count from ItemsManager. A row built with 125 and
			// 1e12 needs 125 grandmas and 1e12 total cookies. One built with 0 and 1e9 needs only
			// 1e9 total cookies.
			if(gameData.TotalCookies >= mod.MinorUnlockCount
			   && ItemsManager.GetItemCount((int)eItem.Grandma) >= mod.MainUnlockCount)
			{
				return true;
			}
		}
		//Generic mods
		else
		{	
			// Generic rule: both thresholds are item counts read from ItemCounts by MainItem and
			// MinorItem. A row built as Grandma, Tree, 2, 10 needs 2 grandmas and 10 trees.
			int main_item_count = gameData.ItemCounts[(int)mod.MainItem];
			// Starts at 0 so an Invalid MinorItem never indexes ItemCounts. With a minor threshold
			// of 0, the second comparison then passes.
			int minor_item_count = 0;
			
			if(mod.MinorItem != eItem.Invalid)
				minor_item_count = gameData.ItemCounts[(int)mod.MinorItem];
			
			if(main_item_count >= mod.MainUnlockCount
			   && minor_item_count >= mod.MinorUnlockCount)
			{
				return true;
			}
		}
			
		// Reached whenever the comparison in the selected branch fails.
		return false;
	}
	
	/// <summary>
	/// Uses the same id ranges as HasEnoughToUnlock but halves every threshold, reporting whether
	/// progress has reached half way. Two branches test fewer conditions than the full check:
	/// cookie flavours skip the MinItems requirement, and moon ids skip the grandma requirement.
	/// Dividing by 2f yields a double, so odd thresholds keep their fraction; for example, 5
	/// becomes 2.5.
	/// </summary>
	public static bool IsHalfUnlocked(int id)
	{
		GameData gameData = Archon.Instance.GameData;

		Mod mod = Mods[id];
		
		//Tapper
		if(id >= (int)eMod.FingerTap1 && id <= (int)eMod.FingerTap8)
		{
			// A tapper row with a minor threshold of 1000 reports true from 500 tapped cookies.
			if(gameData.TappedCookies >= (mod.MinorUnlockCount / 2f))
			{
				return true;
			}
		}
		//Cookie flavours
		else if(id >= (int)eMod.Cookie1 && id <= (int)eMod.HazlenutCookies)
		{
			// Compares only total cookies with half of MainUnlockCount. GameController.MinItems is
			// not read, so this branch can report true while the full check still fails on
			// MinItems.
			if(gameData.TotalCookies >= (mod.MainUnlockCount / 2f))
			{
				return true;
			}
		}
		//Moon mods
		else if(id >= (int)eMod.Moon1 && id <= (int)eMod.Moon2)
		{
			// Checks only half the cookie threshold and skips the grandma count used by the full
			// moon check. A row needing 125 grandmas and 1e12 cookies therefore reports true at
			// 5e11 cookies with no grandmas.
			if(gameData.TotalCookies >= (mod.MinorUnlockCount / 2f))
			{
				return true;
			}
		}
		//Generic mods
		else
		{
			int main_item_count = gameData.ItemCounts[(int)mod.MainItem];
			int minor_item_count = 0;
			
			if(mod.MinorItem != eItem.Invalid)
				minor_item_count = gameData.ItemCounts[(int)mod.MinorItem];
			
			// With thresholds 2 and 10, this passes at 1 of the main item and 5 of the minor item.
			// An Invalid minor item leaves 0 against 0, which passes.
			if(main_item_count >= (mod.MainUnlockCount / 2f)
				&& minor_item_count >= (mod.MinorUnlockCount / 2f))
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// The discount grows linearly with CurrentEvolution and is capped at 20%.
	/// </summary>
	public static double GetModCost(int id)
	{
		GameData gameData = Archon.Instance.GameData;

		double cost = Mods[id].BaseCost;
		
		// Evolution 5 gives 5 / 57.143 ≈ 0.0875, so the price becomes about 91.25% of BaseCost.
		// From roughly 11.43 upward, the value reaches the cap applied next.
		double evo_percent = ((double)gameData.CurrentEvolution / 57.143);

		// Only the upper side is clamped, so for a positive BaseCost the price never drops below
		// 80% of it.
		if(evo_percent > 0.2)
		   evo_percent = 0.2;
		   
		// 1f is a float literal widened to double, so the factor is computed in double. A base of
		// 1e6 at the cap costs 800000.
		cost *= (1f - evo_percent);
	
		return cost;
	}
	
	/// <summary>
	/// Walks every mod once. Entries already Unlocked are counted, and Locked entries whose
	/// requirements are now met are promoted to Unlocked in the shared GameData and counted too.
	/// Purchased entries are neither counted nor changed. The callback, if given, receives the main
	/// and minor item of each mod promoted in this pass. Because the stored state changes, a later
	/// pass does not report the same mod again.
	/// </summary>
	public static int CountUnlockedModsAndUnlock(Action<eItem, eItem> unlock_callback)
	{
		int unlocked_count = 0;
		
		GameData gameData = Archon.Instance.GameData;
		
		// The bound is Mods.Length, so ModStates must be at least as long as the table.
		for(int i=0;i<Mods.Length;++i)
		{
			Mod mod = Mods[i];
			
			// Already Unlocked entries are counted without rechecking their requirements.
			if(gameData.ModStates[i] == (int)eModState.Unlocked)
			{
				unlocked_count++;
				
			}
			else if(gameData.ModStates[i] == (int)eModState.Locked)
			{
				// Requirements are evaluated only for Locked entries, so Unlocked or Purchased
				// mods never revert.
				bool has_enough = HasEnoughToUnlock(i);
				
				if(has_enough)
				{
					// The state is written before the callback runs, so a callback that reads
					// ModStates already sees this mod as Unlocked.
					gameData.ModStates[i] = (int)eModState.Unlocked;
					unlocked_count++;

					// A null callback is allowed; promotion and counting still happen.
					if(null != unlock_callback)
						unlock_callback(mod.MainItem, mod.MinorItem);
				}
			}
		}
		
		// Two mods already Unlocked plus one promoted in this pass return 3.
		return unlocked_count;
	}
	
	/// <summary>
	/// Writes Purchased whatever the current state, including moving a Locked mod straight to
	/// Purchased. The method itself performs no requirement or cost check and deducts nothing.
	/// </summary>
	public static void PurchaseMod(int id)
	{
		GameData gameData = Archon.Instance.GameData;

		gameData.ModStates[id] = (int)eModState.Purchased;
	}
	
	/// <summary>
	/// Counts Purchased mods from first to last inclusive by stepping the enum value. It relies on
	/// the eMod values between the two bounds being contiguous and in table order. Reversed bounds
	/// give 0.
	/// </summary>
	private static int GetOwnedModCountForRange(eMod first, eMod last)
	{
		int owned_count = 0;
		
		GameData gameData = Archon.Instance.GameData;

		for(eMod i=first;i<=last;++i)
		{
			if(gameData.ModStates[(int)i] == (int)eModState.Purchased)
			{
				owned_count++;
			}
		}

		return owned_count;
	}
	
	/// <summary>
	/// Each purchased tapper mod from FingerTap1 to FingerTap8 adds 1% of GameController.CPS, not
	/// of the cps argument, to the value passed in. With three bought and CPS 200, the result is
	/// cps + 0.03 × 200, which is cps + 6. With none bought, cps comes back unchanged.
	/// </summary>
	public static double ApplyTapMod(double cps)
	{
		GameData gameData = Archon.Instance.GameData;

		double tap_percent = 0;
		
		for(eMod i=eMod.FingerTap1;i<=eMod.FingerTap8;++i)
		{
			// Adds 0.01 per owned mod, so all eight together give 8%.
			if(gameData.ModStates[(int)i] == (int)eModState.Purchased)
				tap_percent += 0.01;
		}
		
		return cps + (tap_percent * GameController.CPS);
	}
	
	/// <summary>
	/// Builds an additive multiplier rather than a compounding one. It starts at 1 plus the
	/// evolution production multiplier for index 0. It then adds Extra / 100 for each purchased
	/// cookie flavour, and 0.01 per coder when the Petabyte upgrade is owned. With a zero evolution
	/// part, flavours with Extra 1 and 2, and Petabyte with 50 coders, the result is 1 + 0.01 +
	/// 0.02 + 0.5 = 1.53.
	/// </summary>
	public static double CalculateModCookieMultiplier()
	{
		GameData gameData = Archon.Instance.GameData;
		
		// A returned value of 0.25 would start the multiplier at 1.25 before any mods are added.
		double multiplier = 1f + EvolutionManager.GetProductionMultipler(0);
		
		//Cookie flavours
		for(eMod i=eMod.Cookie1;i<=eMod.HazlenutCookies;++i)
		{
			// 100f widens to double; an Extra of 4 adds 0.04.
			if(gameData.ModStates[(int)i] == (int)eModState.Purchased)
				multiplier += (Mods[(int)i].Extra / 100f);
		}
		
		//Petabyte upgrade
		if(gameData.ModStates[(int)eMod.PetabyteUpgrade] == (int)eModState.Purchased)
		{
			// Uses the live coder count, so a change in coders changes the multiplier on the next
			// call.
			multiplier += (0.01 * gameData.ItemCounts[(int)eItem.Coder]);
		}
		
		return multiplier;
	}
	
	/// <summary>
	/// Adjusts one item's cookies per second for purchased cross-item mods. Each branch adds a
	/// fraction per unit of some other item into percentage_mod, and the result is cps × (1 +
	/// percentage_mod). Finger returns cps untouched, Grandma changes upgrade_level instead of the
	/// rate, and an item without a branch returns cps unchanged. Many mods appear in two branches,
	/// so each item of the pair gains from the other's count.
	/// </summary>
	public static double ApplyMod(eItem item_id, ref int upgrade_level, double cps)
	{
		GameData gameData = Archon.Instance.GameData;

		ItemsManager.Item item = ItemsManager.GetItem((int)item_id);
		
		double percentage_mod = 0f;
		double additive_mod = 0f;
		
		// Checked first, so tapper mods never change finger output here; ApplyTapMod applies them
		// instead.
		if(item_id == eItem.Finger)
		{
			return cps;
		}
		
		if(item_id == eItem.Grandma)
		{
			// Raises the caller's upgrade_level through the ref parameter by one per purchased mod
			// from SingingGrandma to DecarbGrandma, and returns the rate unscaled. Passing the
			// same variable on two calls adds the count twice.
			upgrade_level += GetOwnedModCountForRange(eMod.SingingGrandma, eMod.DecarbGrandma);
		}
		else if(item_id == eItem.Tree)
		{
			// Tree gets 1% per grandma from Singing Grandmas, plus 10% per turbine, mothership or
			// portal from the three tree pairings. With 30 grandmas and 4 turbines and both mods
			// owned, this gives 0.3 + 0.4, so cps × 1.7.
			if(gameData.ModStates[(int)eMod.SingingGrandma] == (int)eModState.Purchased)
			    percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Grandma]);
			    
			if(gameData.ModStates[(int)eMod.TreebineTrees] == (int)eModState.Purchased)
				percentage_mod += (0.1 * gameData.ItemCounts[(int)eItem.Turbine]);
				
			if(gameData.ModStates[(int)eMod.AlienTrees] == (int)eModState.Purchased)
				percentage_mod += (0.1 * gameData.ItemCounts[(int)eItem.Mothership]);
			    
			if(gameData.ModStates[(int)eMod.TreeportationTrees] == (int)eModState.Purchased)
				percentage_mod += (0.1 * gameData.ItemCounts[(int)eItem.Portal]);
		}
		else if(item_id == eItem.Coder)
		{
			// Coder gets 1% per grandma from Digital Grandmas, plus 10% per nuclear plant, fusion
			// plant, mothership or portal from the four coder pairings.
			if(gameData.ModStates[(int)eMod.DigitalGrandma] == (int)eModState.Purchased)
			    percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Grandma]);
			    
			if(gameData.ModStates[(int)eMod.AtomicCoders] == (int)eModState.Purchased)
				percentage_mod += (0.1 * gameData.ItemCounts[(int)eItem.NuclearPlant]);
			    
			if(gameData.ModStates[(int)eMod.QuantumCoding] == (int)eModState.Purchased)
				percentage_mod += (0.1 * gameData.ItemCounts[(int)eItem.FusionPlant]);
				
			if(gameData.ModStates[(int)eMod.AlienCoders] == (int)eModState.Purchased)
				percentage_mod += (0.1 * gameData.ItemCounts[(int)eItem.Mothership]);
			    
			if(gameData.ModStates[(int)eMod.LateOptimisationCoders] == (int)eModState.Purchased)
				percentage_mod += (0.1 * gameData.ItemCounts[(int)eItem.Portal]);
		}
		else if(item_id == eItem.Recycle)
		{
			// Recycle gets 1% per grandma, plus 5% per solar panel from Recycled Parts. The same
			// mod gives solar panels 4% per recycle plant in the next branch.
			if(gameData.ModStates[(int)eMod.OCDGrandma] == (int)eModState.Purchased)
			    percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Grandma]);
			    
			if(gameData.ModStates[(int)eMod.RecycledParts] == (int)eModState.Purchased)
				percentage_mod += (0.05 * gameData.ItemCounts[(int)eItem.SolarPanel]);
		}
		else if(item_id == eItem.SolarPanel)
		{
			// Solar panel gets 1% per grandma, 4% per recycle plant and 5% per portal. Dividing by
			// 1.0f leaves each value as it is.
			if(gameData.ModStates[(int)eMod.SparkleGrandma] == (int)eModState.Purchased)
			    percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Grandma] / 1.0f);
			    
			if(gameData.ModStates[(int)eMod.RecycledParts] == (int)eModState.Purchased)
				percentage_mod += (0.04 * gameData.ItemCounts[(int)eItem.Recycle] / 1.0f);
				
			if(gameData.ModStates[(int)eMod.ExternalLighting] == (int)eModState.Purchased)
				percentage_mod += (0.05 * gameData.ItemCounts[(int)eItem.Portal] / 1.0f);
		}
		else if(item_id == eItem.Insulation)
		{
			// Insulation gets 1% per grandma and 4% per fusion plant or decarbonator. In return,
			// fusion plants and decarbonators get 1% per insulation.
			if(gameData.ModStates[(int)eMod.DIYGrandma] == (int)eModState.Purchased)
			    percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Grandma] / 1.0f);
			    
			if(gameData.ModStates[(int)eMod.Fusulation] == (int)eModState.Purchased)
				percentage_mod += (0.04 * gameData.ItemCounts[(int)eItem.FusionPlant] / 1.0f);
				
			if(gameData.ModStates[(int)eMod.DominatingInsulations] == (int)eModState.Purchased)
				percentage_mod += (0.04 * gameData.ItemCounts[(int)eItem.Decarbonator] / 1.0f);
		}
		else if(item_id == eItem.Turbine)
		{
			// Turbine gets 1% per grandma, plus 3% per tree from Treebines. The tree branch gets
			// 10% per turbine from the same mod.
			if(gameData.ModStates[(int)eMod.CyclingGrandma] == (int)eModState.Purchased)
			    percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Grandma] / 1.0f);
			    
			if(gameData.ModStates[(int)eMod.TreebineTrees] == (int)eModState.Purchased)
				percentage_mod += (0.03 * gameData.ItemCounts[(int)eItem.Tree]);
		}
		else if(item_id == eItem.NuclearPlant)
		{
			// Nuclear plant gets 1% per grandma, plus 2% per coder from Atomic Coders, the mod
			// that also gives coders 10% per plant.
			if(gameData.ModStates[(int)eMod.NuclearNaans] == (int)eModState.Purchased)
			    percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Grandma] / 1.0f);
			    
			if(gameData.ModStates[(int)eMod.AtomicCoders] == (int)eModState.Purchased)
				percentage_mod += (0.02 * gameData.ItemCounts[(int)eItem.Coder]);
		}
		else if(item_id == eItem.FusionPlant)
		{
			// Fusion plant gets 1% per grandma, 2% per coder from Quantum Coding and 1% per
			// insulation from Fusulation.
			if(gameData.ModStates[(int)eMod.FusionGrandma] == (int)eModState.Purchased)
			    percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Grandma] / 1.0f);
			    
			if(gameData.ModStates[(int)eMod.QuantumCoding] == (int)eModState.Purchased)
				percentage_mod += (0.02 * gameData.ItemCounts[(int)eItem.Coder]);
				
			if(gameData.ModStates[(int)eMod.Fusulation] == (int)eModState.Purchased)
				percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Insulation]);
		}
		else if(item_id == eItem.Mothership)
		{
			// Mothership gets 1% per grandma, 1% per coder, 2% per tree and 4% per decarbonator.
			// For example, 10 decarbonators with WizIKUpgrade owned add 0.4.
			if(gameData.ModStates[(int)eMod.ReturnedGrandma] == (int)eModState.Purchased)
			    percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Grandma] / 1.0f);
			    
			if(gameData.ModStates[(int)eMod.AlienCoders] == (int)eModState.Purchased)
				percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Coder]);
				
			if(gameData.ModStates[(int)eMod.AlienTrees] == (int)eModState.Purchased)
				percentage_mod += (0.02 * gameData.ItemCounts[(int)eItem.Tree]);
				
			if(gameData.ModStates[(int)eMod.WizIKUpgrade] == (int)eModState.Purchased)
				percentage_mod += (0.04 * gameData.ItemCounts[(int)eItem.Decarbonator]);
		}
		else if(item_id == eItem.Portal)
		{
			// Portal gets 1% per grandma, 2% per tree, 1% per coder and 1% per solar panel.
			if(gameData.ModStates[(int)eMod.TeleportingNaans] == (int)eModState.Purchased)
			    percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Grandma] / 1.0f);
			    
			if(gameData.ModStates[(int)eMod.TreeportationTrees] == (int)eModState.Purchased)
				percentage_mod += (0.02 * gameData.ItemCounts[(int)eItem.Tree]);
				
			if(gameData.ModStates[(int)eMod.LateOptimisationCoders] == (int)eModState.Purchased)
				percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Coder]);
				
			if(gameData.ModStates[(int)eMod.ExternalLighting] == (int)eModState.Purchased)
				percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.SolarPanel]);
		}
		else if(item_id == eItem.Decarbonator)
		{
			// Decarbonator gets 1% per grandma, plus 1% per insulation and 1% per mothership from
			// the two mods that also boost those items.
			if(gameData.ModStates[(int)eMod.DecarbGrandma] == (int)eModState.Purchased)
			    percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Grandma] / 1.0f);
			    
			if(gameData.ModStates[(int)eMod.DominatingInsulations] == (int)eModState.Purchased)
				percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Insulation] / 1.0f);
				
			if(gameData.ModStates[(int)eMod.WizIKUpgrade] == (int)eModState.Purchased)
				percentage_mod += (0.01 * gameData.ItemCounts[(int)eItem.Mothership] / 1.0f);
		}

		// With cps 100 and a percentage_mod of 0.45, the result is 145. The bonus grows linearly
		// with item counts and has no cap.
		return (cps * (1.0 + percentage_mod)) + additive_mod;
	}
	
	/// <summary>
	/// Indexed by mod id, with rows grouped as tappers, grandma mods, cross-item pairings, cookie
	/// flavours and moon. This order must match eMod, because ids and enum casts index the table
	/// directly. Each row passes main item, minor item, main threshold, minor threshold, extra,
	/// name, cost and description in constructor order. Literals from 5e19 up carry a d suffix,
	/// because an integer literal above the ulong range does not compile. 1e19 without a suffix
	/// still fits ulong and converts to double.
	/// </summary>
	public static Mod[] Mods = new Mod[]
	{
		
		//Squishy Tapper
		new Mod(eItem.Finger, eItem.Invalid, 		1,				1000,		
				0,
				"Squishy Tapper",
				20000,
				"Bestowed with the power of the squishy tapper you gain an additional 1% of total cookies per second per tap."),
		//Granny Tapper
		new Mod(eItem.Finger, eItem.Invalid, 		1,				100000,		
				0,
				"Granddad Tapper",
				1000000,
				"Bestowed with the power of the granddad tapper you gain an additional 1% of total cookies per second per tap."),
		//Tapper McNab
		new Mod(eItem.Finger, eItem.Invalid, 		1,				10000000,		
				0,
				"Tapper McNab",
				400000000,
				"Bestowed with the power of the tapper McNab you gain an additional 1% of total cookies per second per tap."),
		//Plasma Tapper
		new Mod(eItem.Finger, eItem.Invalid, 		1,				1000000000,		
				0,
				"Plasma Tapper",
				50000000000,
				"Bestowed with the power of the plasma tapper you gain an additional 1% of total cookies per second per tap."),
		//Smashy Tapper
		new Mod(eItem.Finger, eItem.Invalid, 		1,				50000000000,		
				0,
				"Smashy Tapper",
				3e12,
				"Bestowed with the power of the smashy tapper you gain an additional 1% of total cookies per second per tap."),
		//Happy Tapper
		new Mod(eItem.Finger, eItem.Invalid, 		1,				5e12,		
				0,
				"Happy Tapper",
				3e14,
				"Bestowed with the power of the happy tapper you gain an additional 1% of total cookies per second per tap."),
		//Elite Tapper
		new Mod(eItem.Finger, eItem.Invalid, 		1,				1e15,		
				0,
				"Elite Tapper",
				6e16,
				"Bestowed with the power of the elite tapper you gain an additional 1% of total cookies per second per tap."),
		//Jackson Tapper
		new Mod(eItem.Finger, eItem.Invalid, 		1,				1e17,		
				0,
				"Jackson Tapper",
				1e18,
				"Bestowed with the power of the jackson tapper you gain an additional 1% of total cookies per second per tap."),
		
		//Grandma mods
		//Singing grandmas		-- Double all cookies per second per grandmas! [tree]
		new Mod(eItem.Grandma, eItem.Tree, 		2,				10,		
				0,
				"Singing Grandmas",
				50000,
				"Grandmas learn to sing making them twice as efficient and increasing tree cookie production by 1% per grandma."),
		
		//Diginal Grandmas		-- coder effectiveness is doubled by grandmas
		new Mod(eItem.Grandma, eItem.Coder, 	3,				12,		
				0,
				"Digital Grandmas",
				500000,
				"Grandmas spontaneously learn coding enabling them to offer expert advice to their coding grand kids between bakes, making grandmas twice as efficient and increasing coder cookie production by 1% per grandma."),
				
		//OCD Grandmas		-- recycling effectiveness doubled by grandmas
		new Mod(eItem.Grandma, eItem.Recycle, 	4,				14,		
				0,
				"OCD Grandmas",
				6000000,
				"Grandmas develop OCD and become obsessed with recycling making them twice as efficient and increasing recycle plant cookie production by 1% per grandma."),

		//Sparkle Grandmas		-- solar output doubled by grandmas
		new Mod(eItem.Grandma, eItem.SolarPanel, 	5,				16,		
				0,
				"Sparkle Grandmas",
				50000000,
				"Grandmas clean all solar panels during baking breaks, making them twice as efficient and increasing solar panel cookie production by 1% per grandma."),
			
		//DIY Grandmas		-- insulation is twice as efficient
		new Mod(eItem.Grandma, eItem.Insulation, 	10,				18,		
				0,
				"DIY Grandmas",
				1e9,
				"Grandmas spontaneously learn DIY home insulation, making them twice as efficient and increasing insulation cookie production by 1% per grandma."),
				
		//Cycling grannies	-- turbine results doubled by grandmas 
		new Mod(eItem.Grandma, eItem.Turbine, 		15,				18,		
				0,
				"Cycling Grandmas",
				1.1e10,
				"Grandmas kitchens are installed with power generator bikes, when the wind isn't blowing so well they jump on and pedal to keep the power flowing making them twice as efficient and increasing turbine cookie production by 1% per grandma."),
			
		//Nuclear nannas		-- nuke output doubled
		new Mod(eItem.Grandma, eItem.NuclearPlant,	20,			16,		
				0,
				"Nuclear Nannas",
				2e11,
				"Small amounts of radiation prove to make grandmas twice as efficient and increase nuclear plant cookie production by 1% per grandma."),
				
		//Fusion grandmas	-- fusion energy output doubled
		new Mod(eItem.Grandma, eItem.FusionPlant, 	30,				14,		
				0,
				"Fusion Grandmas",
				3e12,
				"Excess heat from fusion reactors are used to power grandmas ovens making them them twice as efficient and increasing fusion plant cookie production by 1% per grandma."),
				
		//Returned grannies	-- grandma speed increased, thus production
		new Mod(eItem.Grandma, eItem.Mothership, 	50,				12,		
				0,
				"Returned Grandmas",
				5e13,
				"Our extra terrestrial friends upgrade all grandmas to make them move twice as fast, making them twice as efficient and increasing E.T cookie production by 1% per grandma."),

		//Transported grannies	-- instant grandma movements doubles efficiency
		new Mod(eItem.Grandma, eItem.Portal, 	100,				10,		
				0,
				"Teleporting Nans",
				5.5e14,
				"Teleporters are fitted to grandmas kitchens enabling them to move around instantly, making them twice as efficient and increasing portal cookie production by 1% per grandma."),

		//Decarb grandmas		-- instant successful decarbonatation doubles nan baking
		new Mod(eItem.Grandma, eItem.Decarbonator, 	150,				8,		
				0,
				"Decarbananas",
				1e15,
				"Grandmas add decarbananas to the cookie mix, making them twice as efficient and increasing decarbonator cookie production by 1% per grandma."),
				
		//Treebines			-- Trees gain % of turbine output
		new Mod(eItem.Tree, eItem.Turbine, 			50,				10,		
				0,
				"Treebines",
				5e9,
				"Building turbines out of trees increases cookie production of trees by 10% per turbine and turbines gain 3% cookies/sec per tree."),
				
		//Alien Trees			-- tree output increased by % of mothership
		new Mod(eItem.Tree, eItem.Mothership, 	75,				50,		
				0,
				"Alien Trees",
				5e13,
				"Our friendly heighbourhood aliens gift trees from their own planet increases cookie production of trees by 10% per E.T and E.T's gain 2% cookies/sec per tree."),
			
		//Treeportation		-- tree output increased by % of portal output
		new Mod(eItem.Tree, eItem.Portal, 		100,				50,		
				0,
				"Treeportation",
				5e14,
				"Building portals out of trees increases cookie production of trees by 10% per portal and portals gain 2% cookies/sec per tree."),
				
		//Atomic coders		-- coder output is increased by % of nuclear plant output - bonus nuke output based on coder count
		new Mod(eItem.Coder, eItem.NuclearPlant, 	45,				10,		
				0,
				"Atomic Coders",
				1e9,
				"Coders fix a legendary bug in the software that runs all nuclear plants, increasing cookie production of coders by 10% per plant and nuclear plants gain 2% cookies/sec per coder."),
				
		//Quantum coding	-- coder output is increased by % of fusion output -- fusion gets bonus production based on the amount of coders
		new Mod(eItem.Coder, eItem.FusionPlant, 	95,				25,		
				0,
				"Quantum Coding",
				2e11,
				"Coders invent a 3rd binary digit which can be in 2 states at the same time, increasing cookie production of coders by 10% per plant and fusion plants gain 2% cookies/sec per coder."),

		//Alien coders		-- coder output is increased by % of mothership output
		new Mod(eItem.Coder, eItem.Mothership, 	145,				35,		
				0,
				"Alien Coders",
				3e12,
				"Hiring additional alien coders increases cookie production of coders by 10% per E.T and E.T's gain 1% cookies/sec per coder."),

		//Late optimisation		-- portals become more efficient in taking cookies based on how many coders exist
		//					-- coder output is increased by % of portal output
		new Mod(eItem.Coder, eItem.Portal, 	175,				40,		
				0,
				"Late Optimisation",
				3e13,			
				"Coders finally get round to optimising portal software increases cookie production of coders by 10% per portal and portals gain 1% cookies/sec per coder."),
				
		//Petabyte upgrade	-- all cookie production is increased per coder
		new Mod(eItem.Coder, eItem.Invalid, 	200,				0,		
				0,
				"Petabyte Upgrade",
				4e14,			
				"Coders are fitted with a petabyte upgrade increasing all cookie production by 0.1% per coder."),
			
		//Recycled parts		-- recycle output is doubled based on recycled parts in % of solar output
		new Mod(eItem.Recycle, eItem.SolarPanel, 	65,				50,		
				0,
				"Recycled Parts",
				5e12,
				"Solar panels are recycled and built from recycled parts, increasing cookie production of recycle plants by 5% per panel and solar panels gain 4% cookies/sec per recycle plant."),

		//External lighting	-- increase solar output by portal
		new Mod(eItem.SolarPanel, eItem.Portal, 	65,				50,		
				0,
				"External Lighting",
				3e15,			
				"Additional light is pulled back in through portals and fed to solar panels when the sun doesn't shine, increasing cookie production of solar panels by 5% per portal and portals gain 1% cookies/sec per panel."),

		//Fusulation		-- insulation 4% of fusion output and part of fusion based on insulation count
		new Mod(eItem.Insulation, eItem.FusionPlant, 	65,				35,		
				0,
				"Fusulation",
				2e15,			
				"Extra insulation around fusion plants further reduces thermal losses, increasing cookie production of insulations by 4% per fusion plant and fusion plants gain 1% cookies/sec per insulation."),

		//Dimensional tear	-- insulation output increased based on decarbonator count and decarbonators based on insulation count
		new Mod(eItem.Insulation, eItem.Decarbonator, 105,				12,		
				0,
				"Dimensional Tear",
				2e21,			
				"Dimensional tears appear at decarbonator sites, special insulation is added to keep the energy in, increasing cookie production of insulations by 4% per decarbonator and decarbonators gain 1% cookies/sec per insulation."),

		new Mod(eItem.Mothership, eItem.Decarbonator, 55,			38,		
				0,
				"Wizik Upgrade",
				5e23,			
				"Our alien friends upgrade decarbonators increasing cookie production of E.T's by 4% per decarbonator and decarbonators gain 1% cookies/sec per E.T."),

		//Cookie flavours
		new Mod(eItem.Cookie, eItem.Invalid, 		1500,			0,		
				1,
				"Raisin Cookies",
				1500,			
				"Cookie production is increased by 1%. Raisins are made from dried grapes. History books tell us that sun-dried grapes existed as far back as 1490 B.C."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		10000,			0,		
				1,
				"Treacle Cookies",
				10000,
				"Cookie production is increased by 1%. Treacle is any uncrystallised syrup made during the refining of sugar"),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		100000,			0,		
				1,
				"Jam Cookies",
				100000,	
				"Cookie production is increased by 1%. Jam is a preserve which is an ancient way of preventing fruit and vegetables from going off, modern jam is a mix of fruit and sugar which is heated then stored in jars."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 	500000,				0,		
				2,
				"Apricot Cookies",
				500000,
				"Cookie production is increased by 2%. Apricots are a member of the rose family of plants and closely related to the peach and plum. Apricots originated in Asia more than 4000 years ago."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		1000000,		0,		
				2,
				"Coconut Cookies",
				1000000,
				"Cookie production is increased by 2%. The coconut tree is a member of the palm family of trees. Coconuts are a prehistoric plant that scientists believe came from the South Pacific around what is now New Guinea."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		5000000,		0,		
				2,
				"Apple Cookies",
				5000000,
				"Cookie production is increased by 2%. Apples are a member of the rose family of plants, along with pears, peaches, plums and cherries. The tree originated in central Asia in southern Kazakhstan where its ancestor, Malus sieversii is still found today"),

		new Mod(eItem.Cookie, eItem.Invalid, 		10000000,		0,		
				2,
				"Orange Cookies",
				10000000,
				"Cookie production is increased by 2%. The orange is a type of berry. Oranges originated in Southeast Asia an have been grown since ancient times."),

		new Mod(eItem.Cookie, eItem.Invalid, 		50000000,		0,		
				2,
				"Pear Cookies",
				50000000,
				"Cookie production is increased by 2%. Pears belong to the rose family of plants. Pears are native to Asia and Europe and today there are over 3000 varieties."),

		new Mod(eItem.Cookie, eItem.Invalid, 		100000000,		0,		
				2,
				"Mango Cookies",
				100000000,
				"Cookie production is increased by 2%. Mangos are related to cashews and pistachios. Mangos were first grown in India over 5000 years ago."),

		new Mod(eItem.Cookie, eItem.Invalid, 		500000000,		0,		
				2,
				"Melon Cookies",
				500000000,
				"Cookie production is increased by 2%. Melon is a member of the Cucurbitaceae family. Its closest relatives are squashes and cucumbers. Melons originated in Africa and southwestern parts of Asia."),

		new Mod(eItem.Cookie, eItem.Invalid, 		1000000000,		0,		
				2,
				"Peach Cookies",
				1000000000,
				"Cookie production is increased by 2%. Peaches are a member of the rose family of plants and is related to almonds, cherries and plums. Peaches originated in China and were cultivated around 6000 BC."),

		new Mod(eItem.Cookie, eItem.Invalid, 		5000000000,		0,		
				3,
				"Banana Cookies",
				5000000000,
				"Cookie production is increased by 3%. The banana is botanically a berry and the banana tree is actually a herb. Bananas originated in Southeast Asia and the South Pacific around 8000 to 5000 BC."),

		new Mod(eItem.Cookie, eItem.Invalid, 		10000000000,	0,		
				3,
				"Avocado Cookies",
				10000000000,
				"Cookie production is increased by 3%. An avocado is a single seeded berry. Archaeologists have found evidence of avocado consumption going back 10,000 years in central Mexico."),

		new Mod(eItem.Cookie, eItem.Invalid, 		50000000000,	0,		
				3,
				"Cherry Cookies",
				50000000000,
				"Cookie production is increased by 3%. Cherry fruits are fleshy drupes that grow on the cherry tree. Cherry trees are thought to be native to Europe."),

		new Mod(eItem.Cookie, eItem.Invalid, 		100000000000,	0,		
				3,
				"Pineapple Cookies",
				100000000000,
				"Cookie production is increased by 3%. The pineapple is a tropical plant with an edible multiple fruit consisting of coalesced berries. Pineapples are thought to have originated in Brasil and Paraguay in South America."),

		new Mod(eItem.Cookie, eItem.Invalid, 		500000000000,	0,		
				3,
				"Breadfruit Cookies",
				500000000000,
				"Cookie production is increased by 3%. Breadfruit is a species of flowering trees related to the mulberry. Breadfruit originated from present day New Guinea and has been cultivated for over 3,000 years."),

		new Mod(eItem.Cookie, eItem.Invalid, 		1000000000000,	0,		
				3,
				"Cantaloupe Cookies",
				1000000000000,
				"Cookie production is increased by 3%. Cantaloupe is a species of melon that is thought to have originated in a region between India and Africa. The oldest illustrated reference to a cantaloupe dates back to 2400 BC in Egypt"),

		new Mod(eItem.Cookie, eItem.Invalid, 		5000000000000,	0,		
				3,
				"Lemon Cookies",
				5000000000000,
				"Cookie production is increased by 3%. Lemons are a hybrid between a sour orange and a citron that are native to Asia. Lemon trees produce fruit all year round and a single tree can produce up to 600lbs of lemons every year."),

		new Mod(eItem.Cookie, eItem.Invalid, 		10000000000000,	0,		
				4,
				"Kiwi Cookies",
				10000000000000,
				"Cookie production is increased by 4%. Kiwifruit are botanically a berry that grow on vine which can reach the length of 33 feet. Kiwifruit originated in China, the first recorded description of the kiwifruit dates back to the 12th century."),

		new Mod(eItem.Cookie, eItem.Invalid, 		50000000000000,	0,		
				4,
				"Papaya Cookies",
				50000000000000,
				"Cookie production is increased by 4%. Papaya is a tree-like herb that can reach 16 to 33 feet in height. Papaya is native to Mexico and Costa Rica."),

		new Mod(eItem.Cookie, eItem.Invalid, 		100000000000000,0,		
				4,
				"Rhubarb Cookies",
				100000000000000,
				"Cookie production is increased by 4%. Rhubarb is technically a vegetable, but is considered a fruit. Rhubarb root has been used for medical purposes in China for thousands of years."),

		new Mod(eItem.Cookie, eItem.Invalid, 		500000000000000,0,		
				4,
				"Passion Fruit Cookies",
				500000000000000,
				"Cookie production is increased by 4%. Passion Fruit originated in South America and is a pepo, a type of berry. It was named by the Spaniards who were reminded of the passion of Christ."),

		new Mod(eItem.Cookie, eItem.Invalid, 		1000000000000000,0,		
				4,
				"Mangosteen Cookies",
				1000000000000000,
				"Cookie production is increased by 4%. Mangosteen is an evergreen tree that can grow as tall as 82 feet in height. Mangosteen is thought to have originated in Indonesia and has been cultivated since ancient times."),

		new Mod(eItem.Cookie, eItem.Invalid, 		5000000000000000,0,		
				4,
				"Carambola Cookies",
				5000000000000000,
				"Cookie production is increased by 4%. Carambola, also known as Starfruit is the fruit of the Averrhoa Carambola tree that is native to Southeast Asia and the Indian subcontinent. In some areas they usually are grown as ornaments instead of food."),

		new Mod(eItem.Cookie, eItem.Invalid, 		10000000000000000,0,		
				4,
				"Cherimoya Cookies",
				10000000000000000,
				"Cookie production is increased by 4%. Cherimoya, also known as the Custard Apple is closely related to theSugar Apple and Soursop. Cherimoya is believed to be native to the inter-andean valleys of Ecuador, Colombia and Peru."),

		new Mod(eItem.Cookie, eItem.Invalid, 		50000000000000000,0,		
				4,
				"Blackcurrant Cookies",
				50000000000000000,
				"Cookie production is increased by 4%. Blackcurrant is shrub that belongs to the family of currants and originates from northern and central parts of Europe and Siberia. Blackcurrants were domesticated quite recently, occurring within the last 400-500 years."),

		new Mod(eItem.Cookie, eItem.Invalid, 		100000000000000000,0,		
				4,
				"Strawberry Cookies",
				100000000000000000,
				"Cookie production is increased by 4%. The strawberry are members of the rose family and not true berries, since their seeds grow on the outside of the fruit. The strawberry was first mentioned in history by the Romans for its medicinal properties."),

		new Mod(eItem.Cookie, eItem.Invalid, 		500000000000000000,0,		
				4,
				"Blueberry Cookies",
				500000000000000000,
				"Cookie production is increased by 4%. The blueberry is in the genus Vaccinium and related to the cranberry and rhododendron. Blueberries are native to North America and were used by native Americans for centuries before colonists arrived from Europe."),

		new Mod(eItem.Cookie, eItem.Invalid, 		1000000000000000000,0,	5,
				"Raspberry Cookies",
				1000000000000000000,
				"Cookie production is increased by 5%. The raspberry is a member of the rose family of plants. Raspberries are believed to have originated mainly in Eastern Asia. Archaeological evidence shows that palaeolithic cave dwellers ate raspberries."),

		new Mod(eItem.Cookie, eItem.Invalid, 		5000000000000000000,0,	5,
				"ElderBerry Cookies",
				5000000000000000000,
				"Cookie production is increased by 5%. Elderberry is a plant that belongs to the family Adoxaceae. Evidence of the elder tree has been traced back to stone age village sites in Italy and Switzerland."),

		new Mod(eItem.Cookie, eItem.Invalid, 		10000000000000000000,0,	5,
				"Mulberry Cookies",
				10000000000000000000,
				"Cookie production is increased by 5%. Mulberry is a tree that belongs to the fig family. Mulberry has its origin in different part of the world. The red mulberry is native to North America, whilst the black mulberry is native to western Asia."),

		new Mod(eItem.Cookie, eItem.Invalid, 		50000000000000000000d,0,	5,
				"Prune Cookies",
				50000000000000000000d,
				"Cookie production is increased by 5%. The prune is a dried plum. Prunes are believed to have originated from Asia and carried to Europe during the time of the crusades."),

		new Mod(eItem.Cookie, eItem.Invalid, 		100000000000000000000d,0,5,
				"Date Cookies",
				100000000000000000000d,
				"Cookie production is increased by 5%. The date palm is a flowering plant species in the palm family. It is thought to have originated in Iraq many thousands of years ago."),

		new Mod(eItem.Cookie, eItem.Invalid, 		500000000000000000000d,0,5,
				"Fig Cookies",
				500000000000000000000d,
				"Cookie production is increased by 5%. The fig tree is a member of the mulberry family and is thought to have originated in Northern Asia. Historical Sumerian tablets record the use and consumption of figs in 2500 BC."),

		new Mod(eItem.Cookie, eItem.Invalid, 		1000000000000000000000d,0,8,
				"Lime Cookies",
				1000000000000000000000d,
				"Cookie production is increased by 8%. Lime is an evergreen plant that belongs to the citrus family and is believed to have originated from Southeast Asia. To prevent scurvy during the 19th century, British sailors used limes on long voyagers."),
		
		new Mod(eItem.Cookie, eItem.Invalid, 		5000000000000000000000d,0,8,
				"Kumquat Cookies",
				5000000000000000000000d,
				"Cookie production is increased by 8%. Kumquats are a group of small fruit-bearing trees in the flowering plant family Rutaceae. The kumquat plant is native to south Asia and the Asia-Pacific region."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		10000000000000000000000d,0,8,
				"Lychee Cookies",
				10000000000000000000000d,
				"Cookie production is increased by 8%. The lychee tree is the sole member of the soapberry family and can grow up to 50 feet in height. The tree is native to China and its cultivation was first documented in 1059 AD."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		50000000000000000000000d,0,8,
				"Plum Cookies",
				50000000000000000000000d,
				"Cookie production is increased by 8%. Plums are a member of the rose family of plants and closely related to the peach and plum. The remains of plums have been found in Neolithic age archaeological sites along with olives, grapes and figs."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		100000000000000000000000d,0,8,
				"Cranberry Cookies",
				100000000000000000000000d,
				"Cookie production is increased by 8%. Cranberries are a group of evergreen dwarf shrubs related to blueberries. The cranberry is native to North America."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		1000000,			0,10,
				"Peanut Cookies",
				1000000,
				"Cookie production is increased by 10%. The peanut is actually a legume (like peas, beans and lentils) rather than a nut. Nuts grow on trees whilst peanuts grow underground. The peanut plant is thought to have originated in Peru or Brazil in South America."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		10000000,			5,10,
				"Walnut Cookies",
				10000000,
				"Cookie production is increased by 10%. The walnut is the seed of a drupe or drupaceous nut and not a true botanical nut. Walnuts are the oldest tree food known to man, dating back to 7000 B.C"),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		100000000,			10,10,
				"Pecan Cookies",
				100000000,
				"Cookie production is increased by 10%. The pecan is a species of hickory native to Mexico. The name pecan is a Native American word of that was used to describe all nuts that required a stone to crack."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		1000000000,			15,10,
				"Brazil Cookies",
				1000000000,
				"Cookie production is increased by 10%. The Brazil nut is actually a seed of the Brazil nut tree rather than a nut. Brazil nuts are native to the South American Amazon forests."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		10000000000,		20,10,
				"Kola nut Cookies",
				10000000000,
				"Cookie production is increased by 10%. The kola nut is the fruit of the kola tree and is native to the tropical rainforests of Africa."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		1000000000000,		25,10,
				"Almond Cookies",
				1000000000000,
				"Cookie production is increased by 10%. The almond is a species of tree native to the Middle East, Indian subcontinent and North Africa. Almond is also the name of the edible seed of the tree."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		100000000000000,	30,10,
				"Cashew Cookies",
				100000000000000,
				"Cookie production is increased by 10%. The cashew tree is a tropical evergreen tree that produces the cashew seed and the cashew apple. The cashew tree originated in northeastern Brazil."),
				
		new Mod(eItem.Cookie, eItem.Invalid, 		10000000000000000,	35,10,
				"Hazelnut Cookies",
				10000000000000000,
				"Cookie production is increased by 10%. The hazelnut, also known as the cobnut or filbertnut is the nut of the hazel tree. Evidence of large scale Mesolithic nut processing 9000 years ago has been found in Scotland and other sites around Britain."),
		new Mod(eItem.Cookie, eItem.Invalid, 		1000000000000000000,	40,10,
				"Macadamia Cookies",
				1000000000000000000,
				"Cookie production is increased by 10%. The macadamia is a type of evergreen tree that belongs to the Protea family. There are 4 species of macadamia that originate from Australia."),
		new Mod(eItem.Cookie, eItem.Invalid, 		1000000000000000000000d,45,10,
				"Pistachio Cookies",
				1000000000000000000000d,
				"Cookie production is increased by 10%. The pistachio (a member of the cashew family) is a small tree originating from Central Asia and the Middle East. Archaeological evidence in Turkey suggests that humans were eating them as far back as 7000 BC."),
		new Mod(eItem.Cookie, eItem.Invalid, 		100000000000000000000000d,50,10,
				"Tiger Cookies",
				100000000000000000000000d,
				"Cookie production is increased by 10%. Tiger nuts are actually tubers like potatoes and not nuts. Tiger nuts are widespread across most of the world."),
		
		//Moon
		new Mod(eItem.Moon, eItem.Invalid, 		  0,	1000000000,		0,
				"Sympathetic moon",
				1000000000,			
				"The moon becomes sympathetic to the earth's needs increasing cookie production by a factor of the moons rotational speed."),
		new Mod(eItem.Moon, eItem.Invalid, 		  125,	1000000000000,		0,
				"Moon Worshipers",
				1000000000000,			
				"Grandmas begin worshipping the moon doubling its sympathetic effect and increasing cookie production by a factor of 2x the moons rotational speed."),
	};
	
}

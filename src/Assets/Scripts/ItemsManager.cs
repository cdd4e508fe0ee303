/*
 * Holds the fixed table of buyable items, plus static helpers that read the shared save data in
 * Archon.Instance.GameData. An item id is its index into Items and into the per-item GameData
 * arrays, and it is cast to eItem for the upgrade and random-event managers. Costs apply an
 * evolution discount and 14% growth per owned unit. Rates apply upgrades, then the cookie
 * multiplier, then random events.
 */
using UnityEngine;

public class ItemsManager
{
	/// <summary>
	/// BaseCost is the undiscounted price of the first unit, and CPS is the per-unit rate before
	/// any adjustments.
	/// </summary>
	public class Item
	{
		public string Name;
		public string Description;
		public double BaseCost;
		public double CPS;

		public Item(string name, string description, double cost, double cps)
		{
			Name = name;
			Description = description;
			BaseCost = cost;
			CPS = cps;
		}
	}

	/// <summary>
	/// The count loops below depend on this matching the 13 entries in Items.
	/// </summary>
	public static int MAX_ITEMS = 13;

	/// <summary>
	/// BaseCost and CPS both rise strictly from first to last, so a higher id is always costlier
	/// and more productive.
	/// </summary>
	public static Item[] Items = new Item[] {

        	new Item("Finger", "The trusty finger, evolved over millions of years to perform ever increasingly useful tasks, such as tapping vehemently on a glowing piece of technology on long dark nights.", 15, 0.1d),
            new Item("Grandma", "A sweet granny activist complete with awesome self made placard and catchy slogan, ready to bake wherever is needed at the drop of a hat in support of the cause.", 100, 1),
            new Item("Tree", "A good old trusty huggable tree, great for removing carbon dioxide (co2) from the air. An entire acre of forest can remove the same amount of co2 that two cars produce each year.", 1000, 8),
            new Item("Coder", "Better computer programmers write more energy efficient code reducing the worlds power and data storage needs. 100 Google searches for example use the same amount of electricity as a 60 watt light bulb over 28 minutes and there are over 1 billion searches every day.", 11000, 47),
            new Item("Recycle Plant", "Recycling is the process of taking waste products and converting them to reusable materials. Up to 60% of waste that ends up in a bin can be recycled. The energy contained in an average bin each year could power a television for 5000 hours. 70% less energy is needed to recycle paper compared to making it from scratch.", 125000, 260),
            new Item("Solar Panel", "The sun releases more energy in one hour than the world uses in an entire year, solar panels capture some of this energy and convert it to heat / electricity which we can use. Generating energy this way earns cookies.", 1300000, 1400),
            new Item("Insulation", "Heat escapes from our homes via conduction and convection, properly insulating our homes greatly reduces the amount of heat lost, reducing the amount of energy needed to keep them warm, saving energy generates a fair few cookies.", 20000000, 7800),
            new Item("Turbine", "Wind turbines generate electricity from the wind. Wind is caused when air moves from high pressure areas to low pressure areas. A large wind turbine can generate enough electricity to power around 600 homes. Generating energy this way earns cookies.", 310000000, 44000),
            new Item("Nuclear Plant", "Nuclear power plants produce energy by splitting atoms (fission) and produce no green house gases. A 1000 megawatt nuclear reactor can generate enough electricity to power hundreds of thousands of homes. Generating energy this way earns cookies.", 4800000000, 260000),
            new Item("Fusion Plant", "Nuclear fusion plants produce energy by joining two atomic nuclei to make a larger nucleus releasing energy. The process happens inside our sun and other stars to release energy. Generating energy this way earns cookies.", 72000000000, 1600000),
            new Item("E.T", "Sometimes what we humans do is just not enough so we enlist the help of friendly neighbourhood extraterrestrials that are partial to a good cookie. Each mothership will arrive and clean large amounts of air on our behalf. Cleaning vast amounts of air earns many cookies.", 1000000000000, 10000000),
            new Item("Portal", "The portal enables willing volunteers, their pets and livestock to move to different dimensions greatly cutting down world energy requirements and reducing the carbon footprint of the human race is worth many many cookies.", 13500000000000, 65000000),
            new Item("Decarbonator", "The decarbonator is the ultimate solution to carbon emission reductions, it pulls carbon dioxide straight out of the air turning it into pencils, food, you name it, it can do it.", 151000000000000, 440000000)
	};

	/// <summary>
	/// 
	/// Item utility functions
	/// 	
	/// </summary>

	public static Item GetItem(int id)
	{
		// An id outside Items throws IndexOutOfRangeException.
		return Items[id];
	}

	public static int GetItemCount(int id)
	{
        var data = Archon.Instance.GameData;

        return data.ItemCounts[id];
	}

    public static int GetTotalItemsUnlocked()
    {
        var data = Archon.Instance.GameData;
        int count = 0;
        // Counts set flags across the whole ItemUnlocks array, not only the first MAX_ITEMS.
        foreach (var unlock in data.ItemUnlocks)
        {
            if (unlock) count++;
        }
        return count;
    }

    public static int GetAllItemsCount()
    {
        var data = Archon.Instance.GameData;
        int count = 0;
        for (int i = 0; i < MAX_ITEMS; i++) count += data.ItemCounts[i];
        return count;
    }

    public static int GetAllItemsMinCount()
    {
        var data = Archon.Instance.GameData;
        int min = data.ItemCounts[0];
        // The minimum is seeded from id 0, so it stays 0 until at least one of every item is
        // owned.
        for (int i = 1; i < MAX_ITEMS; i++) if (data.ItemCounts[i] < min) min = data.ItemCounts[i];
        return min;
    }

    public static double GetBaseItemCost(int id)
    {
        var data = Archon.Instance.GameData;
        // The discount grows 2% per evolution and caps at 30% from evolution 15. At evolution 5 it
        // is 0.1, so a Grandma costs 100 * 0.9 = 90.
        double discount = data.CurrentEvolution / 50.0d;
        if (discount > 0.3) discount = 0.3d;

        return Items[id].BaseCost * (1 - discount);
    }

	public static double GetItemCost(int id, int count = 1)
	{
		var data = Archon.Instance.GameData;
        double cost = 0;
        // Unit i costs base * 1.14^(owned + i). At evolution 0 with no Fingers owned, a count of 2
        // gives 15 + 15 * 1.14 = 32.1. A count of 0 or less returns 0.
        for (int i = 0; i < count; i++) cost += GetBaseItemCost(id) * System.Math.Pow(1.14, data.ItemCounts[id] + i);
		return cost;
	}

	public static double GetItemCPS(int id)
	{
		var data = Archon.Instance.GameData;

		// The per-unit rate times the number owned, so the result is 0 when none are owned.
		double cps = GetItemBaseCPS(id) * data.ItemCounts[id];

		return cps;
	}

	public static double GetItemBaseCPS(int id)
	{
		var data = Archon.Instance.GameData;

		/// Calc CPS based on upgrades and multipliers (evolution and random events)		
        double cps = UpgradesManager.ApplyUpgrade((eItem)id, Items[id].CPS) * data.CookieMultiplier;
        // The event effect receives the rate that has already been multiplied.
        cps = RandomEventsManager.ApplyRandomEventEffect((eItem)id, cps);
        return cps;
	}

    public static double GetTotalCookiesProduced(int id)
    {
        var data = Archon.Instance.GameData;
        // Only reads the stored total; nothing here adds to it.
        return data.ItemCookiesProduced[id];
    }

    public static int GetItemLevel(int id)
    {
        var data = Archon.Instance.GameData;

        return data.Upgrades[id];
    }
}

/// <summary>
/// Holds fixed tables of zombie type ids and the stats for each id. Each flat array lists ten ids,
/// each jagged array further down is a sequence of those lists, and GetZombieInfo turns one id into
/// a new ZombieInfo. Every id in the arrays lies between 0 and 11, so GetZombieInfo never returns
/// null for them, and id 12 appears in no array here. The jagged arrays hold references to the flat
/// arrays rather than copies, so a write to an element shows through every table that holds that
/// array.
/// </summary>
public static class ZombieInfoData
{
	/// <summary>
	/// Every list has exactly ten entries. ZTYPES_1 matches ALL_NORMAL except that its first id is
	/// 0 rather than 10.
	/// </summary>
	public static int[] ZTYPES_1 = new int[] 
	{
		0,
		0,
		0,
		0,
		7,
		7,
		7,
		8,
		8,
		8
	};
	
	/// <summary>
	/// ZTYPES_2 has the same contents as ALL_FIRE, ZTYPES_4 as ALL_BIGKNIFE and ZTYPES_5 as
	/// ALL_BIGPINK, but each is a separate array, so changing one leaves its twin as it was.
	/// </summary>
	public static int[] ZTYPES_2 = new int[]
	{
		1,
		1,
		1,
		1,
		1,
		1,
		1,
		1,
		1,
		1
	};
	
	public static int[] ZTYPES_3 = new int[]
	{
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4,
		4
	};
	
	public static int[] ZTYPES_4 = new int[]
	{
		5,
		5,
		5,
		5,
		5,
		5,
		5,
		5,
		5,
		5
	};
	
	public static int[] ZTYPES_5 = new int[]
	{
		6,
		6,
		6,
		6,
		6,
		6,
		6,
		6,
		6,
		6
	};
	
	public static int[] ALL_NORMAL = new int[]
	{
		10,
		0,
		0,
		0,
		7,
		7,
		7,
		8,
		8,
		8
	};
	
	public static int[] ALL_FIRE = new int[]
	{
		1,
		1,
		1,
		1,
		1,
		1,
		1,
		1,
		1,
		1
	};
	
	public static int[] ALL_EXPLOSIVE = new int[]
	{
		2,
		2,
		2,
		2,
		2,
		2,
		2,
		2,
		2,
		2
	};
	
	public static int[] ALL_GREEN = new int[]
	{
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3,
		3
	};
	
	public static int[] ALL_BIGKNIFE = new int[]
	{
		5,
		5,
		5,
		5,
		5,
		5,
		5,
		5,
		5,
		5
	};
	
	public static int[] ALL_BIGPINK = new int[]
	{
		6,
		6,
		6,
		6,
		6,
		6,
		6,
		6,
		6,
		6
	};
	
	public static int[] LEVEL_1 = new int[]
	{
		10,
		1,
		2,
		2,
		0,
		7,
		8,
		0,
		7,
		8
	};
	
	public static int[] LEVEL_2 = new int[]
	{
		10,
		1,
		1,
		2,
		2,
		2,
		0,
		7,
		8,
		0
	};
	
	public static int[] FIRE_EXPLOSIVE = new int[]
	{
		4,
		1,
		1,
		1,
		1,
		2,
		2,
		2,
		2,
		2
	};
	
	public static int[] MELEE = new int[]
	{
		4,
		3,
		3,
		3,
		0,
		7,
		8,
		0,
		7,
		8
	};
	
	public static int[] MELEE2 = new int[]
	{
		6,
		6,
		6,
		6,
		0,
		7,
		8,
		0,
		7,
		8
	};
	
	public static int[] MELEE3 = new int[]
	{
		6,
		6,
		3,
		3,
		3,
		3,
		0,
		7,
		8,
		0
	};
	
	public static int[] MELEE4 = new int[]
	{
		5,
		5,
		5,
		5,
		0,
		7,
		8,
		0,
		7,
		8
	};
	
	public static int[] ABNORMAL = new int[]
	{
		10,
		1,
		1,
		1,
		2,
		2,
		2,
		3,
		3,
		3
	};
	
	public static int[] FEAR = new int[]
	{
		10,
		5,
		5,
		5,
		5,
		6,
		6,
		6,
		6,
		6
	};
	
	/// <summary>
	/// VARIETY uses id 1 twice and leaves out 8, 9 and 11.
	/// </summary>
	public static int[] VARIETY = new int[]
	{
		0,
		1,
		2,
		3,
		4,
		5,
		6,
		7,
		1,
		10
	};
	
	public static int[] BALANCE = new int[]
	{
		1,
		1,
		1,
		2,
		2,
		5,
		5,
		5,
		5,
		5
	};
	
	/// <summary>
	/// Id 9 appears only here and in HALF_LAZER.
	/// </summary>
	public static int[] ZARMY = new int[]
	{
		9,
		9,
		9,
		9,
		9,
		9,
		9,
		9,
		11,
		11
	};
	
	public static int[] NEW_FEAR = new int[]
	{
		10,
		10,
		10,
		6,
		6,
		6,
		5,
		5,
		5,
		3
	};
	
	public static int[] HALF_LAZER = new int[]
	{
		9,
		9,
		9,
		9,
		11,
		0,
		7,
		8,
		0,
		7
	};
	
	public static int[] MULTI_ATTACK = new int[]
	{
		6,
		6,
		11,
		11,
		5,
		2,
		2,
		3,
		3,
		1
	};

	/// <summary>
	/// Static initializers run in textual order, so the jagged arrays must stay below the lists
	/// they reference; moved above them, they would capture null rows.
	/// </summary>
	public static int[][] ZPRE_1 = new int[][]
	{
		ZombieInfoData.ZTYPES_1,
		ZombieInfoData.ZTYPES_2,
		ZombieInfoData.ZTYPES_3,
		ZombieInfoData.ZTYPES_4,
		ZombieInfoData.ZTYPES_5
	};

	/// <summary>
	/// All five rows are the same ZTYPES_4 instance, so writing an element through any row changes
	/// all five and ZTYPES_4 itself.
	/// </summary>
	public static int[][] ZPRE_2 = new int[][]
	{
		ZombieInfoData.ZTYPES_4,
		ZombieInfoData.ZTYPES_4,
		ZombieInfoData.ZTYPES_4,
		ZombieInfoData.ZTYPES_4,
		ZombieInfoData.ZTYPES_4
	};

	/// <summary>
	/// CUSTOM2 is CUSTOM with HALF_LAZER, ZARMY, NEW_FEAR and MULTI_ATTACK left out, in the same
	/// order; FIRE_EXPLOSIVE fills two of its rows as one shared instance.
	/// </summary>
	public static int[][] CUSTOM2 = new int[][]
	{
		ZombieInfoData.ALL_NORMAL,
		ZombieInfoData.LEVEL_1,
		ZombieInfoData.LEVEL_2,
		ZombieInfoData.MELEE,
		ZombieInfoData.FIRE_EXPLOSIVE,
		ZombieInfoData.MELEE2,
		ZombieInfoData.FIRE_EXPLOSIVE,
		ZombieInfoData.MELEE3,
		ZombieInfoData.ABNORMAL,
		ZombieInfoData.MELEE4,
		ZombieInfoData.FEAR
	};

	/// <summary>
	/// CUSTOM and DEFAULT_PRE list the same fifteen rows in the same order, yet they are separate
	/// outer arrays, so reordering one leaves the other unchanged.
	/// </summary>
	public static int[][] CUSTOM = new int[][]
	{
		ZombieInfoData.ALL_NORMAL,
		ZombieInfoData.LEVEL_1,
		ZombieInfoData.LEVEL_2,
		ZombieInfoData.HALF_LAZER,
		ZombieInfoData.MELEE,
		ZombieInfoData.FIRE_EXPLOSIVE,
		ZombieInfoData.MELEE2,
		ZombieInfoData.ZARMY,
		ZombieInfoData.FIRE_EXPLOSIVE,
		ZombieInfoData.MELEE3,
		ZombieInfoData.ABNORMAL,
		ZombieInfoData.MELEE4,
		ZombieInfoData.FEAR,
		ZombieInfoData.NEW_FEAR,
		ZombieInfoData.MULTI_ATTACK
	};

	public static int[][] DEFAULT_PRE = new int[][]
	{
		ZombieInfoData.ALL_NORMAL,
		ZombieInfoData.LEVEL_1,
		ZombieInfoData.LEVEL_2,
		ZombieInfoData.HALF_LAZER,
		ZombieInfoData.MELEE,
		ZombieInfoData.FIRE_EXPLOSIVE,
		ZombieInfoData.MELEE2,
		ZombieInfoData.ZARMY,
		ZombieInfoData.FIRE_EXPLOSIVE,
		ZombieInfoData.MELEE3,
		ZombieInfoData.ABNORMAL,
		ZombieInfoData.MELEE4,
		ZombieInfoData.FEAR,
		ZombieInfoData.NEW_FEAR,
		ZombieInfoData.MULTI_ATTACK
	};

	/// <summary>
	/// HALF_LAZER fills every even index from 0 to 6.
	/// </summary>
	public static int[][] ARMY_PRE = new int[][]
	{
		ZombieInfoData.HALF_LAZER,
		ZombieInfoData.LEVEL_1,
		ZombieInfoData.HALF_LAZER,
		ZombieInfoData.LEVEL_2,
		ZombieInfoData.HALF_LAZER,
		ZombieInfoData.FIRE_EXPLOSIVE,
		ZombieInfoData.HALF_LAZER,
		ZombieInfoData.MELEE2,
		ZombieInfoData.ABNORMAL,
		ZombieInfoData.ZARMY,
		ZombieInfoData.NEW_FEAR,
		ZombieInfoData.ZTYPES_3,
		ZombieInfoData.NEW_FEAR,
		ZombieInfoData.MULTI_ATTACK,
		ZombieInfoData.ALL_FIRE
	};

	public static int[][] HARD_PRE = new int[][]
	{
		ZombieInfoData.ABNORMAL,
		ZombieInfoData.ZARMY,
		ZombieInfoData.FEAR,
		ZombieInfoData.FIRE_EXPLOSIVE,
		ZombieInfoData.MULTI_ATTACK,
		ZombieInfoData.ALL_GREEN,
		ZombieInfoData.ZARMY,
		ZombieInfoData.ALL_EXPLOSIVE,
		ZombieInfoData.ALL_FIRE
	};

	/// <summary>
	/// MEDIUM_PRE is DEFAULT_PRE without its first two rows, ALL_NORMAL and LEVEL_1, with its other
	/// thirteen rows kept in order.
	/// </summary>
	public static int[][] MEDIUM_PRE = new int[][]
	{
		ZombieInfoData.LEVEL_2,
		ZombieInfoData.HALF_LAZER,
		ZombieInfoData.MELEE,
		ZombieInfoData.FIRE_EXPLOSIVE,
		ZombieInfoData.MELEE2,
		ZombieInfoData.ZARMY,
		ZombieInfoData.FIRE_EXPLOSIVE,
		ZombieInfoData.MELEE3,
		ZombieInfoData.ABNORMAL,
		ZombieInfoData.MELEE4,
		ZombieInfoData.FEAR,
		ZombieInfoData.NEW_FEAR,
		ZombieInfoData.MULTI_ATTACK
	};




	/// <summary>
	/// Builds a fresh ZombieInfo on each call from fixed numbers per id. Any id outside 0 to 12,
	/// negative ones included, gives null, so a caller taking ids from anywhere but these tables
	/// must check the result.
	/// </summary>
	public static ZombieInfo GetZombieInfo(int p_type)
	{
		ZombieInfo result;

		if(p_type==0)
		{
			// Ids 0, 1, 7, 8, 9 and 11 pass identical numbers and differ only in the label; 0, 7
			// and 8 even share the label, so only the id argument tells them apart.
			result = new ZombieInfo(p_type, 10f, 1.5f, 3f, 1f, 1f, 1f, "NORMAL Z");
		}
		else if(p_type==1)
		{
			result = new ZombieInfo(p_type, 10f, 1.5f, 3f, 1f, 1f, 1f, "FIRE Z");
		}
		else if(p_type==2)
		{
			// Type 2 matches type 0 except for the fifth and sixth numbers, 10 and 3, which it
			// shares only with type 12.
			result = new ZombieInfo(p_type, 10f, 1.5f, 3f, 1f, 10f, 3f, "RED Z");
		}
		else if(p_type==3)
		{
			result = new ZombieInfo(p_type, 13f, 1.5f, 4f, 1f, 1f, 1f, "GREEN Z");
		}
		else if(p_type==4)
		{
			result = new ZombieInfo(p_type, 15f, 2f, 6f, 1f, 1f, 1f, "WHITE Z");
		}
		else if(p_type==5)
		{
			result = new ZombieInfo(p_type, 22f, 2.5f, 8f, 2f, 1f, 1f, "BIG KNIFE Z");
		}
		else if(p_type==6)
		{
			result = new ZombieInfo(p_type, 18f, 2f, 6f, 1.5f, 1f, 1f, "FEAR Z");
		}
		else if(p_type==7)
		{
			result = new ZombieInfo(p_type, 10f, 1.5f, 3f, 1f, 1f, 1f, "NORMAL Z");
		}
		else if(p_type==8)
		{
			result = new ZombieInfo(p_type, 10f, 1.5f, 3f, 1f, 1f, 1f, "NORMAL Z");
		}
		else if(p_type==9)
		{
			result = new ZombieInfo(p_type, 10f, 1.5f, 3f, 1f, 1f, 1f, "ZWAT");
		}
		else if(p_type==10)
		{
			result = new ZombieInfo(p_type, 10f, 1.8f, 3f, 1.2f, 1f, 1f, "BIG HAND Z");
		}
		else if(p_type==11)
		{
			result = new ZombieInfo(p_type, 10f, 1.5f, 3f, 1f, 1f, 1f, "ZWAT RPG");
		}
		else if(p_type==12)
		{
			// Its first number, 30, is the largest of any id here.
			result = new ZombieInfo(p_type, 30f, 3f, 8f, 2f, 10f, 3f, "MEGA Z");
		}
		else
		{
			result = null;
		}
		return result;
	}
}

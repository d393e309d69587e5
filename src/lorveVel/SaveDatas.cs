using System;
using System.Collections.Generic;

namespace lorveVel
{
	/// <summary>
	/// Save records written by LocalFile with BinaryFormatter; structs, so LocalFile can set their
	/// fields without creating them first.
	/// </summary>
	[Serializable]
	public struct GameOptionDatas
	{
		public bool isHaptic;
		public bool isBGM;
		public bool isSoundEffect;
		public string language;

		public float rotateSensi;
		public float aimingSensi;

		public int gold;
		public int headShotCount;
	}

	[Serializable]
	public struct StageSaveDatas
	{
		public int rankStage;
		public int sceneStage;
	}

	[Serializable]
	public struct UnlockItemSaveDatas
	{
		public int currentKey;
		public int currentValue;
		// Keys of unlocks left unclaimed; the inventory frees them with a rewarded ad.
		public List<int> unlockSaveKey;
	}

	[Serializable]
	public struct InventorySaveData
	{
		public string selectSkin;
		public List<string> skins;

		public string selectDance;
		public List<string> dances;

		public string selectWeapon;
		public List<string> weapons;
	}

	[Serializable]
	public struct SystemDailyDatas
	{
		public int lastDayEvent;
		public int lastDayNotice;
		public int lastDayStore;
	}
}

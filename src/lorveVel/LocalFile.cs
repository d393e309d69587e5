/*
 * Keeps the game's local save data (options, stage progress, unlocked items, inventory and daily
 * records) in memory and mirrors each section to its own binary file under
 * Application.persistentDataPath. Each section follows one pattern: Load reads the file if it
 * exists, otherwise fills defaults with its Init method and writes a new file; Save writes the
 * in-memory values back. Initialized loads four sections, each guarded by a flag so it is read at
 * most once. The daily section has no flag and is read only when SystemDailyLoad is called. Option
 * setters push values to the live game controller and save at once, while the inventory Add
 * methods change memory only.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Linq;

namespace lorveVel
{
	public class LocalFile : Singleton<LocalFile>
	{
		public GameOptionDatas GameOptionData;
		/// <summary>
		/// Each Is...Loaded flag is set before its file is read, so a later Load call returns early
		/// and keeps whatever is in memory.
		/// </summary>
		bool IsGameOptionLoaded;
		public StageSaveDatas StageSaveData;
		bool IsStageSaveDataLoaded;
		public UnlockItemSaveDatas UnlockItemSaveData;
		bool IsUnlockItemSaveDataLoaded;
		public InventorySaveData inventorySaveData;
		bool IsInventorySaveDataLoaded;

		public const string DefaultWeapon = "SVD";

		/// <summary>
		/// Each path starts with a slash because it is appended directly to
		/// Application.persistentDataPath.
		/// </summary>
		string gameOptionPath = "/GameOptionSettings.data";
		string stageSaveDataPath = "/StageSaveDatas.data";
		string unlockItemSaveDataPath = "/UnlockItemSaveDatas.data";
		string inventorySaveDataPath = "/InventorySaveDatas.data";
		string systemDailyPath = "/SystemDailySettings.data";

		protected LocalFile() { }

		/// <summary>
		/// Loads option, stage, inventory and unlock data in that order; the daily section is not
		/// included here.
		/// </summary>
		public void Initialized()
		{
			GameOptionLoad();
			StageSaveDataLoad();
			InventorySaveDataLoad();
			UnlockItemSaveDataLoad();
		}

		#region GameOption
		public void GameOptionLoad()
		{
			if (IsGameOptionLoaded)
			{
				return;
			}

			IsGameOptionLoaded = true;

			// A missing file means first run: defaults are built and written so the next launch
			// takes the deserialize branch.
			if (!File.Exists(Application.persistentDataPath + gameOptionPath))
			{
				InitGameOptionInfo();
				GameOptionSave();
			}
			else
			{
				GameOptionData = EvnoraFunc.BinaryDeserialize<GameOptionDatas>(Application.persistentDataPath + gameOptionPath);
			}

			// Audio switches are stored as booleans but applied as volumes, so true gives 1 and
			// false gives 0.
			EvnoraFunc.SetSFXValue(GameOptionData.isSoundEffect ? 1f : 0f);
			EvnoraFunc.SetBGMValue(GameOptionData.isBGM ? 1f : 0f);

			// Runs on both paths, so the options file is rewritten on every first load even when
			// nothing changed.
			GameOptionSave();
		}

		public void InitGameOptionInfo()
		{
			GameOptionData.isHaptic = true;
			GameOptionData.isBGM = true;
			GameOptionData.isSoundEffect = true;
			GameOptionData.language = "";

			// Both sensitivities start at 3 and are pushed to the live controller right away if
			// one exists.
			GameOptionData.rotateSensi = 3f;
			GameOptionData.aimingSensi = 3f;

			GameOptionData.gold = 0;
			GameOptionData.headShotCount = 0;

			ApplyRotateSensi();
			ApplyAimingSensi();

			SystemLanguage eLanguage = Application.systemLanguage;
			switch (eLanguage)
            {
				case SystemLanguage.Chinese:
				case SystemLanguage.ChineseTraditional:
					{
						GameOptionData.language = "Chinese";
					}
					break;
				case SystemLanguage.English:
					{
						GameOptionData.language = "English";
					}
					break;
				case SystemLanguage.French:
					{
						GameOptionData.language = "French";
					}
					break;
				case SystemLanguage.German:
					{
						GameOptionData.language = "German";
					}
					break;
				case SystemLanguage.Italian:
					{
						GameOptionData.language = "Italian";
					}
					break;
				case SystemLanguage.Japanese:
					{
						GameOptionData.language = "Japanese";
					}
					break;
				case SystemLanguage.Korean:
					{
						GameOptionData.language = "Korean";
					}
					break;
				case SystemLanguage.Portuguese:
					{
						GameOptionData.language = "Portuguese";
					}
					break;
				case SystemLanguage.ChineseSimplified:
					{
						GameOptionData.language = "ChineseSimplified";
					}
					break;
				case SystemLanguage.Spanish:
					{
						GameOptionData.language = "Spanish";
					}
					break;
				default:
					GameOptionData.language = "English";break;
			}

            // The stored language is decided here: a Korean system language gives "Korean", and
            // any other gives "English", replacing the value picked by the switch above.
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                GameOptionData.language = "Korean";
            }
            else
            {
                GameOptionData.language = "English";
            }
		}

		public void GameOptionSave()
		{
			// If the file has been removed, the section is reset to defaults before writing, so
			// in-memory values set before that first write are replaced.
			if (!File.Exists(Application.persistentDataPath + gameOptionPath))
			{
				InitGameOptionInfo();
			}

            EvnoraFunc.BinarySerialize(GameOptionData, Application.persistentDataPath + gameOptionPath);
		}

        public float RotateSensi
        {
            get { return GameOptionData.rotateSensi; }
            // Each assignment stores the value, applies it to the running controller, and writes
            // the whole options file.
            set
            {
                GameOptionData.rotateSensi = value;

                ApplyRotateSensi();

                GameOptionSave();
            }
        }

        public float AimingSensi
        {
            get { return GameOptionData.aimingSensi; }
            set
            {
                GameOptionData.aimingSensi = value;

                ApplyAimingSensi();

                GameOptionSave();
            }
        }

        public void ApplyRotateSensi()
        {
            // With no GameManager or controller present, nothing is applied and the value lives
            // only in GameOptionData until this is called again.
            if (GameManager.Instance != null && GameManager.Instance.gameController != null)
            {
				GameManager.Instance.gameController.GetComponent<GameControlRotate>().RotateSensi = GameOptionData.rotateSensi;
            }
        }

        public void ApplyAimingSensi()
        {
            if (GameManager.Instance != null && GameManager.Instance.gameController != null)
            {
                // Aiming sensitivity goes through the controller's GetGameAiming accessor, while
                // rotation uses the GameControlRotate component on the same object.
                GameManager.Instance.gameController.GetGameAiming().AimingSensi = GameOptionData.aimingSensi;
            }
        }
        #endregion

        #region StageSave
        public void StageSaveDataLoad()
		{
			if (IsStageSaveDataLoaded)
			{
				return;
			}

			IsStageSaveDataLoaded = true;

			if (!File.Exists(Application.persistentDataPath + stageSaveDataPath))
			{
				InitStageSaveData();
				StageSaveDataSave();
				// Returning here keeps the freshly written defaults instead of reading back the
				// file just saved.
				return;
			}
				
			StageSaveData = EvnoraFunc.BinaryDeserialize<StageSaveDatas>(Application.persistentDataPath + stageSaveDataPath);
		}

		//初始化本地文件
		public void InitStageSaveData()
		{
			// Progress counters start at 1, not 0, for both rank and scene stage.
			StageSaveData.rankStage = 1;
			StageSaveData.sceneStage = 1;
		}

		//存储
		public void StageSaveDataSave()
		{
			if (!File.Exists(Application.persistentDataPath + stageSaveDataPath))
			{
				InitStageSaveData();
			}

			EvnoraFunc.BinarySerialize(StageSaveData, Application.persistentDataPath + stageSaveDataPath);
		}

		//存储RankStage
		public void UpdateRankStage(int stage)
		{
			// Each update writes the stage file immediately; there is no batching.
			StageSaveData.rankStage = stage;

				StageSaveDataSave();
		}

		//存储SceneStage
		public void UpdateSceneStage(int stage)
		{
			StageSaveData.sceneStage = stage;

				StageSaveDataSave();
		}
		#endregion

		#region UnlockItemData
		//载入解锁Item数据
		public void UnlockItemSaveDataLoad()
		{
			if (IsUnlockItemSaveDataLoaded)
			{
				return;
			}

			IsUnlockItemSaveDataLoaded = true;

			if (!File.Exists(Application.persistentDataPath + unlockItemSaveDataPath))
			{
				InitUnlockItemSaveData();
				UnlockItemSaveDataSave();
				return;
			}

			UnlockItemSaveData = EvnoraFunc.BinaryDeserialize<UnlockItemSaveDatas>(Application.persistentDataPath + unlockItemSaveDataPath);

			// A file saved without the list would deserialize to null here; an empty list lets
			// callers use it without null checks.
			if (UnlockItemSaveData.unlockSaveKey == null)
			{
				UnlockItemSaveData.unlockSaveKey = new List<int>();
			}
		}
		//初始化本地存储的解锁Item数据
		public void InitUnlockItemSaveData()
		{
			// A fresh unlock record starts at key 1 with value 0 and no saved keys.
			UnlockItemSaveData.currentKey = 1;
			UnlockItemSaveData.currentValue = 0;
			UnlockItemSaveData.unlockSaveKey = new List<int>();
		}
		//保存 解锁Item属性数据
		public void UnlockItemSaveDataSave()
		{
            if (!File.Exists(Application.persistentDataPath + unlockItemSaveDataPath))
            {
                InitUnlockItemSaveData();
            }

            EvnoraFunc.BinarySerialize(UnlockItemSaveData, Application.persistentDataPath + unlockItemSaveDataPath);
		}
		#endregion

		#region Inventory
		public void InventorySaveDataLoad()
		{
			if (IsInventorySaveDataLoaded)
				return;

			IsInventorySaveDataLoaded = true;

			if (!File.Exists(Application.persistentDataPath + inventorySaveDataPath))
			{
				InitInventorySaveData();
				InventorySaveDataSave();
				return;
			}

			inventorySaveData = EvnoraFunc.BinaryDeserialize<InventorySaveData>(Application.persistentDataPath + inventorySaveDataPath);

			if (inventorySaveData.skins == null)
				inventorySaveData.skins = new List<string>();

			// Distinct removes repeated names and keeps the first occurrence order, e.g.
			// ["Agent","Agent","FBI White"] becomes ["Agent","FBI White"].
			inventorySaveData.skins = inventorySaveData.skins.Distinct().ToList();

			if (inventorySaveData.dances == null)
				inventorySaveData.dances = new List<string>();

			inventorySaveData.dances = inventorySaveData.dances.Distinct().ToList();

			if (inventorySaveData.weapons == null)
				inventorySaveData.weapons = new List<string>();

			inventorySaveData.weapons = inventorySaveData.weapons.Distinct().ToList();

			// Starter items are always owned and selected when no selection is stored: for example
			// a file with skins ["Agent"] and no selectSkin ends with skins ["Agent","FBI White"]
			// and selectSkin "FBI White".
			if (!inventorySaveData.skins.Contains("FBI White"))
				inventorySaveData.skins.Add("FBI White");

			if (inventorySaveData.selectSkin == null)
				inventorySaveData.selectSkin = "FBI White";

			if (!inventorySaveData.dances.Contains("Applause"))
				inventorySaveData.dances.Add("Applause");

			if (inventorySaveData.selectDance == null)
				inventorySaveData.selectDance = "Applause";

			if (!inventorySaveData.weapons.Contains(DefaultWeapon))
				inventorySaveData.weapons.Add(DefaultWeapon);

			if (inventorySaveData.selectWeapon == null)
				inventorySaveData.selectWeapon = DefaultWeapon;
		}

		public void InitInventorySaveData()
		{
			// Reuses an existing list instance when there is one, clearing it so exactly one
			// default item remains in each category.
			inventorySaveData.selectSkin = string.Format("FBI White");

			if (inventorySaveData.skins == null)
				inventorySaveData.skins = new List<string>();

			inventorySaveData.skins.Clear();
			inventorySaveData.skins.Add("FBI White");

            inventorySaveData.selectDance = string.Format("Applause");

			if (inventorySaveData.dances == null)
				inventorySaveData.dances = new List<string>();

			inventorySaveData.dances.Clear();
			inventorySaveData.dances.Add("Applause");

			inventorySaveData.selectWeapon = DefaultWeapon;

			if (inventorySaveData.weapons == null)
				inventorySaveData.weapons = new List<string>();

			inventorySaveData.weapons.Clear();
			inventorySaveData.weapons.Add(DefaultWeapon);
		}

		public void InventorySaveDataSave()
		{
			if (!File.Exists(Application.persistentDataPath + inventorySaveDataPath))
			{
				InitInventorySaveData();
			}

			EvnoraFunc.BinarySerialize(inventorySaveData, Application.persistentDataPath + inventorySaveDataPath);
		}





		public bool HaveItem(string s)
		{
			// Searches all three categories, so one name is reported as owned if it appears in any
			// of them.
			return inventorySaveData.skins.Contains(s) || inventorySaveData.dances.Contains(s) || inventorySaveData.weapons.Contains(s);
		}
		public bool UseItem(string s)
		{
			// True when the name is the current selection in any category.
			return inventorySaveData.selectSkin == s || inventorySaveData.selectDance == s || inventorySaveData.selectWeapon == s;
		}

		public bool HaveSkin(string s)
		{
			return inventorySaveData.skins.Contains(s);
		}
		public bool UseSkin(string s)
		{
			return inventorySaveData.selectSkin == s;
		}
		/// <summary>
		/// Duplicates are ignored; the change is not written to disk until InventorySaveDataSave is
		/// called.
		/// </summary>
		public void AddSkin(string s)
		{
			if (inventorySaveData.skins == null)
				inventorySaveData.skins = new List<string>();

			if (inventorySaveData.skins.Contains(s))
				return;

			inventorySaveData.skins.Add(s);
		}



		public void AddDance(string s)
		{
			if (inventorySaveData.dances == null)
				inventorySaveData.dances = new List<string>();

			if (inventorySaveData.dances.Contains(s))
				return;

			inventorySaveData.dances.Add(s);
		}

		/// <summary>
		/// Creates the dance list lazily, so this query can also change state.
		/// </summary>
		public bool HaveDance(string s)
		{
			if (inventorySaveData.dances == null)
				inventorySaveData.dances = new List<string>();

			return inventorySaveData.dances.Contains(s);
		}
		public bool UseDance(string s)
		{
			// A missing selection falls back to "Applause" and is stored before comparing, so
			// UseDance("Applause") then returns true.
			if (inventorySaveData.selectDance == null)
				inventorySaveData.selectDance = string.Format("Applause");

			return inventorySaveData.selectDance == s;
		}



		public bool HaveWeapon(string s)
		{
			if (inventorySaveData.weapons == null)
				inventorySaveData.weapons = new List<string>();

			return inventorySaveData.weapons.Contains(s);
		}

		public bool UseWeapon(string s)
		{
			// Same fallback as dances, using DefaultWeapon.
			if (inventorySaveData.selectWeapon == null)
				inventorySaveData.selectWeapon = DefaultWeapon;

			return inventorySaveData.selectWeapon == s;
		}
		/// <summary>
		/// Like AddSkin, this only changes memory; callers must save to keep the weapon.
		/// </summary>
		public void AddWeapon(string s)
		{
			if (inventorySaveData.weapons == null)
				inventorySaveData.weapons = new List<string>();

			if (inventorySaveData.weapons.Contains(s))
				return;

			inventorySaveData.weapons.Add(s);
		}
		#endregion

		#region SystemDaily
		public SystemDailyDatas SystemDailyData;

		//载入每日领取数据
		public void SystemDailyLoad()
		{
			if (!File.Exists(Application.persistentDataPath + systemDailyPath))
			{
				InitSystemDailyInfo();
				SystemDailySave();
				return;
			}

			SystemDailyData = EvnoraFunc.BinaryDeserialize<SystemDailyDatas>(Application.persistentDataPath + systemDailyPath);
		}
		//初始化本地文件
		public void InitSystemDailyInfo()
		{
			// All three last-day markers start at 0.
			SystemDailyData.lastDayEvent = 0;
			SystemDailyData.lastDayNotice = 0;
			SystemDailyData.lastDayStore = 0;
		}
		//本地文件存储
		public void SystemDailySave()
		{
			// As in the other Save methods, a missing file resets the daily data to defaults
			// before writing.
			if (!File.Exists(Application.persistentDataPath + systemDailyPath))
			{
				InitSystemDailyInfo();
			}

			EvnoraFunc.BinarySerialize(SystemDailyData, Application.persistentDataPath + systemDailyPath);
		}
		#endregion
	}
}

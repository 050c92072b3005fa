/*
 * Runs a battle location's fights and records progress on the current player. Open checks
 * completion, asks for a weapon, draws the enemies for the player's level here and shows a
 * BattleWindow; StartBattle then wires the first enemy's events and initialises both sides. Each
 * death, handled in OnEnemieDied, pays the enemy's bonus and then either brings in the next enemy
 * or ends the level, raising LevelCompleted and moving the stored level on. Level and completion
 * live in the player's BattleLocationsLevels under this location's ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using WelsaLia.Engine.Battles;
using WelsaLia.Translate;
using WelsaLia.Dialogs;

namespace WelsaLia.Engine.Locations
{
	public sealed class BattleLocation : Location, INotifyPropertyChanged
	{
		public event LevelCompletedEventHandler LevelCompleted;

		public event PropertyChangedEventHandler PropertyChanged;

		#region Level

		/// <summary>
		/// Levels are counted from 1, and the boss fight is the level after the last defined one:
		/// with three entries in Levels, level 4 is the boss battle.
		/// </summary>
		bool isBossBattle
		{
			get
			{
				return level == Levels.Length + 1;
			}
		}

		int level
		{
			set
			{
				CurrentGame.player.SetLevelInBattleLocation(ID, value);
			}
			get
			{
				return CurrentGame.player.GetLevelInBattleLocation(ID);
			}
		}

		#endregion

		#region isCompleted


		/// <summary>
		/// IndexOf finds the player's entry through BattleLocationInfo equality, using a probe that
		/// holds only LocationID. An entry must exist, and the Name getter adds one at level 1 when
		/// it is absent.
		/// </summary>
		bool isCompleted
		{
			set
			{
				int index = CurrentGame.player.BattleLocationsLevels.IndexOf(new BattleLocationInfo { LocationID = ID });
				CurrentGame.player.BattleLocationsLevels[index].IsCompleted = value;
			}
			get
			{
				int index = CurrentGame.player.BattleLocationsLevels.IndexOf(new BattleLocationInfo { LocationID = ID });
				return CurrentGame.player.BattleLocationsLevels[index].IsCompleted;
			}
		}

		#endregion

		List<Battles.Enemie> _CurrentEnemies;
		List<Battles.Enemie> CurrentEnemies
		{
			set { _CurrentEnemies = value; }
			get { return _CurrentEnemies; }
		}

		[XmlIgnore]
		public override Brush Background
		{
			get
			{
				return Brushes.Orange;
			}
		}

		#region Name

		[XmlAttribute]
		public override string Name
		{
			get
			{
				if (CurrentGame.player.BattleLocationsLevels.IndexOf(new BattleLocationInfo { LocationID = ID }) == -1) CurrentGame.player.BattleLocationsLevels.Add(new BattleLocationInfo { LocationID = ID, CurrentLevel = 1 });
				return string.Format("{0} ({1} {2})", base.Name, CurrentGame.player.GetLevelInBattleLocation(ID), Translator.PhraseFromID(53));
			}

		}

		#endregion

		#region BattleBackground
		[XmlIgnore]
		public string BattleBackground
		{
			get
			{
				return string.Format("/Engine/Battles/Backgrounds/{0}.jpg", ID);
			}
		}

		#endregion

		#region Levels
		Battles.BattleLocationLevel[] _Levels;
		[XmlArray, XmlArrayItem("Level")]
		public Battles.BattleLocationLevel[] Levels
		{
			set { _Levels = value; }
			get { return _Levels; }
		}
		#endregion

		#region IsEndless
		bool _IsEndless;
		[XmlAttribute]
		public bool IsEndless
		{
			set { _IsEndless = value; }
			get { return _IsEndless; }
		}
		#endregion

		#region FinalBossID
		int _FinalBossID;
		[XmlAttribute]
		public int FinalBossID
		{
			set { _FinalBossID = value; }
			get { return _FinalBossID; }
		}
		#endregion

		int _CurrentEnemieIndex;
		[XmlIgnore]
		public int CurrentEnemieIndex
		{
			private set { _CurrentEnemieIndex = value; }
			get { return _CurrentEnemieIndex; }
		}

		BattlePlayer _CurrentBattlePlayer;
		[XmlIgnore]
		public BattlePlayer CurrentBattlePlayer
		{
			private set { _CurrentBattlePlayer = value; }
			get { return _CurrentBattlePlayer; }
		}

		Battles.Enemie _CurrentEnemie;
		[XmlIgnore]
		public Battles.Enemie CurrentEnemie
		{
			private set { _CurrentEnemie = value; }
			get { return _CurrentEnemie; }
		}

		#region Open

		public override void Open()
		{
			// A finished non-endless location refuses entry and closes at once, raising Closed so
			// the map window comes back.
			if (!IsEndless && isCompleted)
			{
				MessageBox.Show(Translator.PhraseFromID(69).Text, Translator.PhraseFromID(14).Text, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				Exit();
			}
			else
			{
				SelectWeaponDlg Dlg = new SelectWeaponDlg();
				if (!Dlg.ShowDialog().GetValueOrDefault())
				{
					Exit();
				}
				else
				{
					// StartBattle reads CurrentEnemie and CurrentBattlePlayer, so it depends on
					// this branch having set them.
					CurrentEnemies = GetEnemies();

					CurrentEnemieIndex = 0;
					CurrentEnemie = CurrentEnemies[0];

					CurrentBattlePlayer = new BattlePlayer();
					CurrentBattlePlayer.CurrentWeapon = Dlg.Result;

					BattleWindow Win = new BattleWindow(this);
					Win.Show();
				}
			}
		}

		public void StartBattle()
		{
			CurrentEnemie.Died += OnEnemieDied;
			CurrentEnemie.AttackPlayer += AttackPlayer;
			CurrentEnemie.Init();
			CurrentBattlePlayer.Init();
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs("CurrentEnemie"));
				PropertyChanged(this, new PropertyChangedEventArgs("CurrentBattlePlayer"));
			}
		}

		void AttackPlayer(object sender, EventArgs e)
		{
			// CurrentEnemie is null after a level ends, so an attack event that arrives late is
			// dropped.
			if (CurrentEnemie != null)
			{
				CurrentEnemie.Attack(CurrentBattlePlayer);
			}
		}

		void OnEnemieDied(object sender, EventArgs e)
		{
			// The dead enemy lets go of this handler, so an enemy drawn twice in a level holds it
			// once.
			((Enemie)sender).Died -= OnEnemieDied;
			if (CurrentEnemie == null) return;
			if ((isBossBattle) && isCompleted)
			{
				// A boss beaten again after completion pays half its bonus XP; only an endless
				// location gets past Open once completed.
				CurrentEnemie.Bonus.BonusXP /= 2;
			}
			CurrentEnemie.Bonus.Get();
			// The level ends on the boss, or when the enemy at the last index dies: with
			// BattlesToComplete 3, deaths at indexes 0 and 1 bring in the next enemy, and the
			// death at index 2 ends the level.
			if (isBossBattle || (CurrentEnemieIndex + 1 == Levels[level - 1].BattlesToComplete))
			{
				CurrentEnemie = null;
				CurrentEnemies.Clear();
				if (LevelCompleted != null)
				{
					// Raised before the level is moved on, so the message carries the number of
					// the level just finished.
					LevelCompleted(this, Translator.PhraseFromID(58).Format(level.ToString()));
				}
				if (isBossBattle) 
				{ 
					isCompleted = true; 
					// With the increment below, an endless location restarts at level 1 after its
					// boss, while any other stays at the boss level. With three levels, endless
					// goes 4 to 0 to 1, and non-endless goes 4 to 3 to 4.
					level = _IsEndless ? 0 : (level - 1);
				}
				level++;
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs("Name"));
				}
			}
			else
			{
				CurrentEnemieIndex++;
				CurrentEnemie = CurrentEnemies[CurrentEnemieIndex];
				CurrentEnemie.Init();
				CurrentEnemie.Died += OnEnemieDied;
				CurrentEnemie.AttackPlayer += AttackPlayer;
				if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("CurrentEnemie"));
			}
		}

		List<Battles.Enemie> GetEnemies()
		{
			List<Battles.Enemie> Result = new List<Enemie>();

			if (isBossBattle)
			{
				return new List<Enemie>() { Battles.Enemie.GetFromID(FinalBossID) };
			}

			// Enemy entries are tried in order, each kept when a roll against its Chance succeeds,
			// and the pass repeats until BattlesToComplete enemies are drawn; the break stops
			// mid-pass once enough are kept. A Chance of 0 never passes, since the roll is at
			// least 1.
			while (Result.Count < Levels[level - 1].BattlesToComplete)
			{
				for (int i = 0; i < Levels[level - 1].Enemies.Length; i++)
				{
					if (GameEngine.RND(Levels[level - 1].Enemies[i].Chance))
					{
						Result.Add(Levels[level - 1].Enemies[i].GetEnemie);
					}

					if (Result.Count >= Levels[level - 1].BattlesToComplete) break;
				}
			}

			return Result;
		}


		#endregion
	}
}

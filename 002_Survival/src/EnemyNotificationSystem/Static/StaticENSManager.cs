/*
 * Tracks live enemies and drives a HUD panel that shows the nearest enemy's icon; tapping it turns
 * the player's view toward that enemy. Enemies come in through the create signal and leave through
 * the destroy signal or once their object is gone. Each Step updates squared distances to the
 * player, picks the smallest, changes the icon when the nearest enemy changes, and shows or hides
 * the panel. Attach must run before the first create signal, because distances use the player
 * transform it looks up.
 */
using System;
using System.Collections.Generic;
using Acme;
using Acme.Gui.Interfaces;
using DefaultNamespace.Survival.Ai.Enemy;
using InteractableInterface.Signals;
using Spreadsheets.Stepables;
using Statistics.Signals;
using Survival;
using Survival.Signals;
using Survival.Views;
using Survival.Windows;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace EnemyNotificationSystem.Static
{
	public class StaticENSManager : IHud, IStepable, IPanel
	{
		private readonly UIStaticENSPanel _panel;
		private readonly PlayerLookAt _onLookAt;
		private readonly EnemyCreate _onCreate;
		private readonly EnemyDestroy _onDestroy;
		private readonly UpdateInterfaceTree _updateTree;
		private readonly StatisticsInc _statisticsInc;

		/// <summary>
		/// This list runs parallel to _enemyDistances: entry i of each belongs to the same enemy,
		/// so every add and remove changes both lists at the same index.
		/// </summary>
		private List<BaseEnemyManager> _enemyList;
		private List<float> _enemyDistances;

		private BaseEnemyManager _nearest;
		private Transform _player;
		private ScreenState _screenState;

		//==================================================================================================================
		// INITIALIZE
		//==================================================================================================================
		public StaticENSManager(UIStaticENSPanel panel,
			PlayerLookAt onLookAt,
			EnemyCreate onCreate,
			EnemyDestroy onDestroy,
			StatisticsInc statisticsInc,
			UpdateInterfaceTree updateTree)
		{
			_panel = panel;
			_onLookAt = onLookAt;
			_onCreate = onCreate;
			_onDestroy = onDestroy;
			_statisticsInc = statisticsInc;
			_updateTree = updateTree;

			_screenState = ScreenState.None;

			_enemyList = new List<BaseEnemyManager>();
			_enemyDistances = new List<float>();
		}

		//==================================================================================================================
		// GETTERS & SETTERS
		//==================================================================================================================
		public string Uid { get { return "StaticENSManager"; } }
		public bool IsPaused {  get { return false; } }

		//==================================================================================================================
		// IHUD IMPLEMENTATION
		//==================================================================================================================
		public void Attach(Transform parent)
		{
			_panel.Attach(parent);
			// Making the panel the last sibling draws it over the parent's other UI children.
			_panel.transform.SetAsLastSibling();
			_player = Object.FindObjectOfType<Movement>().transform;
		}

		public void Detach()
		{
			_panel.Detach();
		}

		public void Listen()
		{
			_panel.Listen(OnLookAt);
			_onCreate.Listen(OnCreate);
			_onDestroy.Listen(OnDestroy);
		}

		public void Unlisten()
		{
			_panel.Unlisten();
			// Each signal is unsubscribed only when it has listeners. A ZenjectException while
			// unsubscribing from the destroy signal is logged instead of passed on.
			if(_onCreate.NumListeners > 0)
				_onCreate.Unlisten(OnCreate);
			try{
				if(_onDestroy.NumListeners > 0)
				    _onDestroy.Unlisten(OnDestroy);
			}
			catch(ZenjectException){
				Debug.Log("zenject exception on ONDESTROY.Unlisten");
			}
		}

		public void Step()
		{
			// RefreshList can drop every entry, so the count is checked again before FindNearest,
			// which reads index 0 without checking.
			if (_enemyList.Count >= 1)
			{
				RefreshList();
				if (_enemyList.Count == 0)
				{
					return;
				}

				var nearest = FindNearest();
				// The icon is reset only when the nearest enemy changes, not on every step.
				if (_nearest != nearest)
				{
					RefreshNearest(nearest);
				}

				if (!_panel.IsActive)
				{
					_panel.Show(true);
					// The interface tree update fires only when the panel goes from hidden to
					// shown.
					_updateTree.Fire();
				}
			}
			else if (_panel.IsActive)
			{
				_panel.Show(false);
			}
		}

		//==================================================================================================================
		// ALL FUNCTIONS IN ONE PLACE
		//==================================================================================================================
		private void OnLookAt()
		{
			// This uses _nearest as Step last chose it, then counts the tap in statistics under
			// that enemy's uid.
			var enemy = _nearest.GetObject.transform;
			if (enemy)
			{
				_onLookAt.Fire(enemy.position, 0.1f);
			}
			
			_statisticsInc.Fire("interface.enemy." + _nearest.GetUid);
		}
		
		private BaseEnemyManager FindNearest()
		{
			var index = 0;
			// A linear scan for the smallest squared distance, where ties keep the earlier index.
			// Example: distances [9, 4, 4] give index 1.
			for (var i = 1; i < _enemyDistances.Count; i++)
			{
				if (_enemyDistances[i] < _enemyDistances[index])
				{
					index = i;
				}
			}
			return _enemyList[index];
		}

		private void RefreshNearest(BaseEnemyManager manager)
		{
			_nearest = manager;
			_panel.SetIcon(manager.GetModel.Icon);
		}

		private void OnCreate(BaseEnemyManager manager)
		{
			_enemyList.Add(manager);
			_enemyDistances.Add(GetSqrDistance(manager));
		}

		private void OnDestroy(BaseEnemyManager manager)
		{
			// The kill is counted even for an enemy that was never tracked.
			_statisticsInc.Fire("player.kill." + manager.GetTruncateUid);
			// The index is found before Remove so the distance at the same position can be
			// dropped; the bounds check skips that step when the manager was not in the list
			// (index -1).
			var index = _enemyList.FindIndex(i => i == manager);
			_enemyList.Remove(manager);
			if(index >=0 && index < _enemyDistances.Count)
			    _enemyDistances.RemoveAt(index);
		}

		private void RefreshList()
		{
			// Walks backwards so that RemoveAt does not shift entries still to be visited. Any
			// entry whose manager or object is null is removed from both lists.
			for (var i = _enemyDistances.Count-1; i >= 0; i--)
			{
				if (_enemyList[i] != null && _enemyList[i].GetObject != null)
				{
					_enemyDistances[i] = GetSqrDistance(_enemyList[i]);
				}
				else
				{
					_enemyDistances.RemoveAt(i);
					_enemyList.RemoveAt(i);
				}
			}
		}

		private float GetSqrDistance(BaseEnemyManager manager)
		{
			// Squared distance keeps the same order as true distance without a square root, which
			// is all FindNearest needs. Example: distances 3 and 4 compare as 9 and 16.
			return (_player.position - manager.GetObject.transform.position).sqrMagnitude;
		}
	}
}

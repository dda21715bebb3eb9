/*
 * Runs the manufacturing panel for the station captured in Attach, which must run before Listen.
 * Listen binds that station's input and output storages to the selection and the view, and
 * installs filters: nothing can be put into the output, and only items matching the active recipe
 * can be put into the input. Items go back to the backpack container when the recipe changes, when
 * the recipe list opens or when the player collects. Step advances the station clock after more
 * than a second of real time, adding seconds banked from rewarded video boosts for that station.
 * It then redraws the progress and the collect button.
 */
namespace Survival.Windows.Panels
{

	using System.Collections.Generic;
	using System.Linq;
	using Acme.Localization.Controllers;
	using Advertising.Enums;
	using Containers;
	using Containers.Controllers;
	using Containers.Models;
	using DefaultNamespace;
	using Dublons.Signals;
	using Quests;
	using Save.Models;
	using Spreadsheets.Stepables;
	using Survival.Controllers;
	using Survival.Models;
	using Survival.Views.Panels;
	using Survival.Widgets;
	using UnityEngine;
	using UnityEngine.UI;

	public class ManufactureManager : IBackpack, IStepable

	{
		public string Uid => "Manufacture";

		/// <summary>
		/// True unless Unity reports the network as unreachable; Step passes its negation to the
		/// speed-up button as the offline flag.
		/// </summary>
		private static bool HasInternet => Application.internetReachability != NetworkReachability.NotReachable;

		private readonly UIManufacturePanel _view;

		private readonly SelectionManager _selection;

		private readonly AdvertiseShow _advertise;

		private readonly StationManager _stations;

		private readonly StackContainer _container;

		private readonly LocalizationManager _localization;

		private readonly UIDragItem _dragItem;

		private readonly Acme.Analytics.AnalyticsManager _analytics;

		private readonly Transitions _transitions;

		private readonly Statistics.Signals.StatisticsInc _statisticsInc;

		private readonly TutorialManager _tutorialManager;

		private readonly Survival.Controllers.ProcessesManager _processesManager;

		private PlayerJson _player;

		private StationInstance _instance;

		/// <summary>
		/// Last output state seen by Refresh, so the collect button is only toggled when this state
		/// changes.
		/// </summary>
		private StationInstance.StoragesStateEnum _outputStorageState;

		/// <summary>
		/// Whole seconds since the Windows file-time epoch, recomputed on each clock advance in
		/// Step.
		/// </summary>
		private long _seconds;

		private bool _isAdvEnable;
		
		/// <summary>
		/// realtimeSinceStartup at the last clock advance; it starts at 0, so the first Step passes
		/// the one-second gate once the game has run over a second.
		/// </summary>
		private float _lastTime;

		/// <summary>
		/// Boost seconds per station Uid; OnCompleteVideo grows them and Step adds them to the
		/// current time, so a boosted station keeps running ahead.
		/// </summary>
		private Dictionary<string, long> _boostTimeDictionary = new Dictionary<string, long>();


		public ManufactureManager(UIManufacturePanel view, SelectionManager selection, AdvertiseShow advertise,
			StationManager stations,
			StackContainer container, LocalizationManager localization, UIDragItem dragItem,
			Acme.Analytics.AnalyticsManager analytics, Transitions transitions, Statistics.Signals.StatisticsInc statisticsInc, 
			TutorialManager tutorialManager, Survival.Controllers.ProcessesManager processesManager)
		{
			_view = view;
			_selection = selection;
			_advertise = advertise;
			_stations = stations;
			_container = container;
			_localization = localization;
			_dragItem = dragItem;
			_analytics = analytics;
			_transitions = transitions;
			_statisticsInc = statisticsInc;
			_tutorialManager = tutorialManager;
			_processesManager = processesManager;
		}

		/// <summary>
		/// Fired with a message key such as "IsCooking" or "FullInventory" to open the alert popup.
		/// </summary>
		public class Transitions
		{
			public readonly Acme.Gui.Signals.OpenSignal<AlertPopupManager, string> Alert;

			public Transitions(Acme.Gui.Controllers.WindowsController window)
			{
				Alert = window.Window<AlertPopupManager, string>();
			}
		}

		public void Attach(Transform parent)
		{
			_view.Attach(parent);
			// Later handlers use this captured station, while Step and the boost code read
			// _stations.Current directly.
			_instance = _stations.Current;
		}

		public void Detach()
		{
			_view.Detach();
		}


		public void Listen()
		{
			_selection.PutFilter(PutFilter);
			_selection.Filter(FilterClick);
			_selection.Listen(Refresh);
			_selection.Register(_instance.StorageInput);
			_selection.Register(_instance.StorageOutput);

			var name = _localization.Get("Station." + Uid, _instance.Name);

			_view.Listen(name,
				_container.Storage,
				_instance.Recipes, OnRecipes,
				OnSpeedUp,
				OnCollect,
				OnRecieptSelect,
				_dragItem);
			_view.ContainerListen(OnClick, OnDrag, _instance.StorageInput);
			// The output grid gets no click or drag handlers, so here it only displays results.
			_view.ContainerListen(null, null, _instance.StorageOutput);

			_container.Listen(_view.Refresh);

			_selection.Refresh();

			// The result is discarded; the call is made before StoragesState is read below.
			_instance.IsEmptyStorages(_instance.StorageInput, _instance.StorageOutput);
			_instance.OnStoregesState += OnStoragesStateChanged;
			// With both storages empty the recipe list opens; otherwise the craft window reopens
			// on the active recipe.
			if (_instance.StoragesState == StationInstance.StoragesStateEnum.Empty)
			{
				_view.OpenRecipiesPanel();
			}
			else
			{
				_view.OpenCraftWindow(_instance.Manufacture.Recipe);
			}

			Refresh();
		}

		/// <summary>
		/// Removes what Listen added for the same captured station, so Attach must not switch
		/// stations between Listen and Unlisten.
		/// </summary>
		public void Unlisten()
		{
			_selection.PutUnfilter(PutFilter);
			_selection.Unfilter(FilterClick);
			_selection.Unlisten(Refresh);
			_selection.Unregister(_instance.StorageInput);
			_selection.Unregister(_instance.StorageOutput);
			_view.ContainerUnlisten(_instance.StorageInput);
			_view.ContainerUnlisten(_instance.StorageOutput);
			_view.Unlisten();
			_container.Unlisten(_view.Refresh);
			_instance.OnStoregesState -= OnStoragesStateChanged;
		}

		private void OnStoragesStateChanged(StationInstance.StoragesStateEnum state)
		{
			// Only the Empty state matters here; any other state leaves the view as it is.
			if (state == StationInstance.StoragesStateEnum.Empty)
				_view.ShowRecipiesButton();
		}

		private void OnRecieptSelect(int index)
		{
			// Every occupied input cell goes back to the container before the recipe switches.
			// Unlike DropInputContainer, there is no space check here.
			foreach (var cell in _instance.StorageInput.Cells)
			{
				if (cell.Thing == null)
					continue;
				_container.Put(cell.Thing.Uid, cell.Quantity);
				cell.Reset();
			}

			_instance.SetRecipe(index);
			_view.OpenCraftWindow(_instance.Recipes[index]);
			if (_instance.StoragesState == StationInstance.StoragesStateEnum.Empty)
				_view.ShowRecipiesButton();
		}

		/// <summary>
		/// Decides whether a held cell may be put into a storage. The output always refuses. For
		/// the input with a thing in hand, a recipe must be set and the selected slot must hold the
		/// same thing Uid. The sum must also fit the stack: with a stack size of 20, 15 in the slot
		/// plus 6 held gives 21 and is refused. All other cases are allowed.
		/// </summary>
		private bool PutFilter(Cell cell, int index, CellContainer storage)
		{
			if (_instance != null && _instance.StorageOutput != null)
			{
				if (storage != null && storage.Storage == _instance.StorageOutput)
					return false;
				if (storage.Storage.Uid == _instance.StorageInput.Uid)
				{
					if (cell != null && cell.Thing != null)
					{
						if (_instance.Manufacture.Recipe == null)
							return false;
						var selectedCell = storage.Storage.Selected;
						if (selectedCell == null || selectedCell.Thing == null || selectedCell.Thing.Uid.Uid != cell.Thing.Uid.Uid)
							return false;
						if (cell.Quantity + selectedCell.Quantity > selectedCell.Thing.StackSize)
							return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Click filter: the output refuses clicks. An input slot accepts a held thing only if it
		/// matches the recipe ingredient at the same index; an empty slot then accepts it, and a
		/// filled one only if the sum fits the stack. For example, 7 plus 4 with a stack size of 10
		/// is refused.
		/// </summary>
		private bool FilterClick(Cell cell, int index, CellContainer storage)
		{
			if (_instance != null && _instance.StorageOutput != null && storage != null)
			{
				if (storage.Storage.Uid == _instance.StorageOutput.Uid)
					return false;
				if (storage.Storage.Uid == _instance.StorageInput.Uid)
				{
					if (cell != null && cell.Thing != null)
					{
						// Input slot indices line up with the recipe's Consume list, so slot i
						// only takes ingredient i.
						var ingredient = _instance.Manufacture.Recipe.Consume[index];
						var storageCell = storage.Storage.Cells[index];
						if (ingredient.Thing.Uid != cell.Thing.Uid.Uid)
							return false;
						if (storageCell.Thing == null)
							return true;
						if (storageCell.Quantity + cell.Quantity > cell.Thing.StackSize)
							return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Moves each output cell that fits into the container; a cell that does not fit stays. The
		/// loop stops at the first empty cell, so cells after it are not collected.
		/// </summary>
		public void OnCollect()
		{
			foreach (var cell in _instance.StorageOutput.Cells)
			{
				if (cell.Thing == null)
					break;
				if (!_container.IsEnoughSpace(cell.Thing.Uid, cell.Quantity))
					continue;

				_container.Put(cell.Thing.Uid, cell.Quantity);
				cell.Reset();
			}

			_selection.Refresh();
			_instance.StorageOutput.Fire();
			_statisticsInc.Fire("interface.backpack.collectall");
		}

		private void OnRecipes()
		{
			// "Cooking" means any output cell holds something; while that is so, the recipe list
			// cannot be opened.
			if (IsCooking())
			{
				UnityEngine.Debug.Log("Now coooking");
				_transitions.Alert.Fire("IsCooking");
				return;
			}

			if (DropInputContainer())
			{
				_view.OpenRecipiesPanel();
				// The input was emptied, so the whole remaining process time is removed.
				RemoveProcess(true);
			}
			else
			{
				Debug.Log("Inventory is full");
				_transitions.Alert.Fire("FullInventory");
			}

			_selection.Refresh();
		}

		/// <summary>
		/// Returns false at the first cell that does not fit; cells before it have already been
		/// moved and reset.
		/// </summary>
		private bool DropInputContainer()
		{
			foreach (var cell in _instance.StorageInput.Cells)
			{
				if (cell.Thing == null)
					continue;
				if (!_container.IsEnoughSpace(cell.Thing.Uid, cell.Quantity))
					return false;

				_container.Put(cell.Thing.Uid, cell.Quantity);
				cell.Reset();
			}

			return true;
		}

		private bool IsCooking()
		{
			return _instance.StorageOutput.Cells.Any(f => f.Thing != null);
		}

		private void RefreshInput()
		{
			_view.Refresh(_instance.StorageInput);
		}

		private void RefreshOutput()
		{
			_view.Refresh(_instance.StorageOutput);
		}


		/// <summary>
		/// Redraws both grids. The collect button is switched on only when the output state becomes
		/// FilledOut, and off on any other change.
		/// </summary>
		private void Refresh()
		{
			_view.Refresh(_instance.StorageInput);
			_view.Refresh(_instance.StorageOutput);

			var outputState = _instance.IsEmptyStorages(_instance.StorageOutput);
			if (_outputStorageState != outputState)
			{
				var isFilledOut = outputState == StationInstance.StoragesStateEnum.FilledOut;
				_view.SetActiveCollect(isFilledOut);
				_outputStorageState = outputState;
			}
		}

		public bool IsPaused => !_view.gameObject.activeInHierarchy;

		/// <summary>
		/// The early returns skip all work while the view is missing or the recipe list is open.
		/// </summary>
		public void Step()
		{
			if (_view == null)
				return;

			if (_view.RecipieWindowOpen)
				return;

			// The speed-up button shows only when the recipe is actual, a video is ready and the
			// tutorial step is at least 5.
			var show = _stations.Current.Manufacture.RecipeIsActual()
			           && _advertise.IsVideoReady()
			           && _tutorialManager.CurrentTutorial() >= 5;
			_view.ShowButtonSpeedUp(show, !HasInternet);

			if (_stations.Current.Manufacture.Recipe != null && _stations.Current.Manufacture.Recipe.Result !=
			    null && _stations.Current.Manufacture.Recipe.Result.Length > 0 &&
			    _stations.Current.Manufacture.Recipe.Result[0].Thing.Uid == "FishFried")
			{
				// Reapplied on every Step: FishFried takes 3 seconds before tutorial step 5 and
				// 180 seconds from then on.
				_stations.Current.Manufacture.Recipe.Duration = _tutorialManager.CurrentTutorial() < 5 ? 3 : 60 * 3;
			}

			var elapsed = Time.realtimeSinceStartup - _lastTime;
			if (!(elapsed > 1f))
				return;

			var elapsedSeconds = (int) (Time.realtimeSinceStartup - _lastTime);
			if (elapsedSeconds > 0)
			{
				// ToFileTimeUtc counts 100-nanosecond ticks, so dividing by 10,000,000 gives whole
				// seconds.
				_seconds = System.DateTime.UtcNow.ToFileTimeUtc() / 10000000;
				if (!_boostTimeDictionary.TryGetValue(_stations.Current.Uid, out var value))
				{
					value = 0;
				}
				// The station sees now plus its banked boost; for example, 120 banked seconds make
				// it see a time 120 seconds ahead.
				_stations.Current.Refresh(_seconds + value);
		
				// The timestamp resets only after an advance, so the one-second gate measures from
				// the last advance.
				_lastTime = Time.realtimeSinceStartup;
			}
		
			
			
			var duration = _stations.Current.Manufacture.Recipe.Duration;
			var estimated = _stations.Current.Manufacture.Estimaged;
			// The fraction is remaining over total; for example, 45 left of 180 gives 0.25.
			_view.Set(estimated, (float) estimated / duration);
			Refresh();
		}

		private void OnClick(int index, IStorage storage)
		{
			_selection.OnClick(index, storage);
		}

		private void OnDrag(int index, IStorage storage)
		{
			// A statistics event named "<station>.Input.<thing uid>" is sent only when the drag
			// succeeded and the target slot now holds a thing.
			var dragged = _selection.OnDrag(index, storage);
			if (dragged == true)
			{
				if (storage.Cells[index].Thing != null)
				{					
					_statisticsInc.Fire($"{_instance.Name}.Input.{storage.Cells[index].Thing.Uid.Uid}");
				}
			}
		}

		private void OnSpeedUp()
		{
			if (!_stations.Current.Manufacture.RecipeIsActual())
				return;

			Debug.Log("Видосик показываем");
			_advertise.ShowVideo("craft", OnCompleteVideo);
		}

		private void OnCompleteVideo(Result result)
		{
			// Only a fully completed video grants the boost.
			if (result != Result.LoadCompletion)
				return;

			// The remaining seconds of the current step are read before RemoveProcess and banked
			// for this station, so the next advance skips them.
			var secondsThis = _stations.Current.Manufacture.Estimaged;

			RemoveProcess(false);

			if (_boostTimeDictionary.TryGetValue(_stations.Current.Uid, out var value))
			{
				value += secondsThis;
				_boostTimeDictionary[_stations.Current.Uid] = value;
			}
			else
			{
				_boostTimeDictionary.Add(_stations.Current.Uid, secondsThis);
			}			
			
			_analytics.Event("station.boost", new Dictionary<string, object> {{"name", _instance.Name}});
		}

		/// <summary>
		/// toProcess is the time of the remaining whole steps plus the current step's remainder.
		/// With 3 steps, a duration of 60 and 20 seconds left, it is 2×60+20 = 140. With
		/// necessarily set, 140 is removed outright. Otherwise, with more than one step it
		/// decreases from 140 to 120; with a single step only the 20 seconds are removed.
		/// </summary>
		private void RemoveProcess(bool necessarily)
		{
			var secondsThis = _stations.Current.Manufacture.Estimaged;
			var toProcess = ((_instance.CalculateSteps - 1) * _stations.Current.Manufacture.Duration) + secondsThis;
			
			if (necessarily)
			{
				_processesManager.RemoveProcessByTime(toProcess);
			}
			else
			{
				if (_instance.CalculateSteps > 1)
				{
					_processesManager.DecreaseProcessByTime(toProcess,toProcess-secondsThis);
				}
				else
				{
					_processesManager.RemoveProcessByTime(secondsThis);
				}
			}
		}
	}
}

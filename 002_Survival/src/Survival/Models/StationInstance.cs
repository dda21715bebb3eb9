using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Containers;
using Containers.Models;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Signals;
using Things.Models;

namespace Survival.Models
{
	/// <summary>
	/// A placed station at work: with a recipe chosen and its ingredients in the input cells (in
	/// recipe order), it makes one batch each Duration seconds into the output, as long as a
	/// process slot is free and the output has room.
	/// </summary>
	public class StationInstance
	{
		public enum StoragesStateEnum
		{
			Empty,
			FilledOut
		}

		/// <summary>
		/// The chosen recipe and the time left on the batch in work.
		/// </summary>
		public class Process
		{
			private readonly StationInstance _station;

			public Process(StationInstance station)
			{
				_station = station;
			}

			public StationRecipe Recipe { get; set; }
			public long Estimaged { get; internal set; }
			public long Duration => Recipe == null ? 0 : Math.Max(1, Recipe.Duration);

			/// <summary>
			/// True when a recipe is set and the input holds a batch of it.
			/// </summary>
			public bool RecipeIsActual()
			{
				return Recipe != null && _station.CalculateSteps > 0;
			}
		}

		private readonly AnalyticsManager _analytics;
		private readonly CollectItems _collectItems;
		private readonly StatisticsAdd _statisticsAdd;
		private readonly ProcessesManager _processes;
		private readonly LongEntry _recipe;
		private readonly LongEntry _start;

		public StationInstance(string uid, Station data, IStorage[] storages, LongEntry[] entries, AnalyticsManager analytics,
			CollectItems collectItems, StatisticsAdd statisticsAdd, ProcessesManager processes, AddItem addItem)
		{
			Uid = uid;
			Name = data.Name;
			Kind = data.Kind;
			Data = entries;
			Recipes = data.Recipes.ToArray();
			StorageInput = storages.Length > 0 ? (Storage) storages[0] : null;
			StorageOutput = storages.Length > 1 ? (Storage) storages[1] : null;
			Manufacture = new Process(this);
			// The chosen recipe (its index + 1) and the batch's start are kept in the station's
			// saved entries, where it has them.
			_recipe = entries.FirstOrDefault(e => e.Key == "Recipe") ?? new LongEntry();
			_start = entries.FirstOrDefault(e => e.Key == "Start") ?? new LongEntry();
			if (_recipe.Value > 0) Manufacture.Recipe = Recipes[_recipe.Value - 1];
			_analytics = analytics;
			_collectItems = collectItems;
			_statisticsAdd = statisticsAdd;
			_processes = processes;
		}

		public string Uid { get; }
		public string Name { get; }
		public string Kind { get; }
		public LongEntry[] Data { get; }
		public StationRecipe[] Recipes { get; }
		public Storage StorageInput { get; }
		public Storage StorageOutput { get; }
		public Process Manufacture { get; }
		public StoragesStateEnum StoragesState { get; private set; }

		public event Action<StoragesStateEnum> OnStoregesState = s => { };

		/// <summary>
		/// How many batches of the recipe the input holds.
		/// </summary>
		public int CalculateSteps
		{
			get
			{
				StationRecipe recipe = Manufacture.Recipe;
				if (recipe == null || StorageInput == null || recipe.Consume.Length == 0) return 0;
				int steps = int.MaxValue;
				for (int i = 0; i < recipe.Consume.Length; i++)
				{
					Ingredient ingredient = recipe.Consume[i];
					Cell cell = i < StorageInput.Cells.Length ? StorageInput.Cells[i] : null;
					if (cell == null || cell.IsEmpty() || cell.Thing.Uid.Uid != ingredient.Thing.Uid || ingredient.Amount <= 0)
						return 0;
					steps = Math.Min(steps, cell.Quantity / ingredient.Amount);
				}
				return steps;
			}
		}

		public void SetRecipe(int index)
		{
			Manufacture.Recipe = Recipes[index];
			_recipe.Value = index + 1;
			Manufacture.Estimaged = 0;
			_start.Value = 0;
		}

		/// <summary>
		/// Empty when no cell of the given storages holds anything; tells the listeners when the
		/// state changes.
		/// </summary>
		public StoragesStateEnum IsEmptyStorages(params Storage[] storages)
		{
			var state = storages.Where(s => s != null).SelectMany(s => s.Cells).All(c => c.IsEmpty())
				? StoragesStateEnum.Empty
				: StoragesStateEnum.FilledOut;
			if (state != StoragesState)
			{
				StoragesState = state;
				OnStoregesState(state);
			}
			return state;
		}

		/// <summary>
		/// Moves the work on to the given time (whole seconds on any fixed clock).
		/// </summary>
		public void Refresh(long seconds)
		{
			if (!Manufacture.RecipeIsActual())
			{
				_start.Value = 0;
				Manufacture.Estimaged = 0;
				return;
			}
			if (_start.Value == 0)
			{
				if (!_processes.StartProcess(CalculateSteps * Manufacture.Duration)) return;
				_start.Value = seconds;
			}
			while (Manufacture.RecipeIsActual() && seconds - _start.Value >= Manufacture.Duration && HasRoom())
			{
				Produce();
				_start.Value += Manufacture.Duration;
			}
			if (!Manufacture.RecipeIsActual()) _start.Value = 0;
			Manufacture.Estimaged = _start.Value == 0 ? 0 : Math.Max(0, Manufacture.Duration - (seconds - _start.Value));
		}

		private bool HasRoom()
		{
			if (StorageOutput == null) return false;
			StationRecipe recipe = Manufacture.Recipe;
			for (int i = 0; i < recipe.Result.Length; i++)
			{
				if (i >= StorageOutput.Cells.Length) return false;
				Cell cell = StorageOutput.Cells[i];
				Ingredient result = recipe.Result[i];
				if (cell.IsEmpty()) continue;
				if (cell.Thing.Uid.Uid != result.Thing.Uid || cell.Quantity + result.Amount > cell.Thing.StackSize)
					return false;
			}
			return true;
		}

		private void Produce()
		{
			StationRecipe recipe = Manufacture.Recipe;
			for (int i = 0; i < recipe.Consume.Length; i++)
				StorageInput.Cells[i].Remove(recipe.Consume[i].Amount);
			for (int i = 0; i < recipe.Result.Length; i++)
			{
				StorageOutput.Cells[i].Put(recipe.Result[i].Item, recipe.Result[i].Amount);
				_statisticsAdd.Fire($"{Name}.Output.{recipe.Result[i].Thing.Uid}", recipe.Result[i].Amount);
			}
			_analytics.Event("station.produce", new Dictionary<string, object> { { "name", Name } });
			StorageInput.Fire();
			StorageOutput.Fire();
			_collectItems.Fire();
			IsEmptyStorages(StorageInput, StorageOutput);
		}

		/// <summary>
		/// The level is going: the station stops telling its listeners.
		/// </summary>
		public void Unlisten()
		{
			OnStoregesState = s => { };
		}
	}
}

/*
 * Runs the crafting window built from the two ICrafting panels whose Uids are "Recipes" and
 * "CraftInfo". Listen attaches both panels and the health HUD, starts their listening and records
 * the open time. Close reports the rounded viewing time and an exit statistic, fires back and then
 * asks the interstitial controller to show. Open passes a recipe name to the recipes panel to
 * focus it.
 */
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Other;
using Statistics.Signals;
using Survival.Helpers;
using Survival.Interfaces;
using Survival.Signals;
using Survival.Views;
using Survival.Views.UIView;
using Survival.Windows.Panels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Survival.Windows
{
  public class CraftingManager : AbstractWindowManager, IOpen<string>, IRootWindow
  {
    private readonly UICraftingView _view;
    private readonly OnBack _onBack;

    private readonly List<ICrafting> _panels;
    private readonly AnalyticsManager _analitics;
    private readonly ICrafting _recipes;
    private readonly ICrafting _info;
    private readonly StatisticsInc _statisticsInc;
    private DateTime _openTime;

    private readonly InterstitialController _interstitialController;
    private readonly HealthManager _healthManager;

    public CraftingManager(UICraftingView view, OnBack onBack, List<ICrafting> panels,
                           AnalyticsManager analitics, StatisticsInc statisticsInc, InterstitialController interstitialController, HealthManager healthManager)
                           : base(view)
    {
      _panels = panels;
      _analitics = analitics;
      // Single throws when either Uid is missing or appears more than once, so construction fails
      // in that case.
      _recipes = Find("Recipes");
      _info = Find("CraftInfo");
      _view = view;
      _onBack = onBack;
      _statisticsInc = statisticsInc;
      _interstitialController = interstitialController;
      _healthManager = healthManager;
    }

    public override void Listen()
    {
      _view.AttachRecipes(_recipes);
      _view.AttachInfo(_info);
      _view.Listen(Close);
      _info.Listen();
      _recipes.Listen();
      // The open time is recorded in Listen, so the reported time runs from when the window starts
      // listening.
      _openTime = System.DateTime.Now;
      _view.AttachTop(_healthManager);
    }

    public override void Unlisten()
    {
      _view.Unlisten();
      _recipes.Unlisten();
      _info.Unlisten();
    }

    private void Close()
    {
      var time = TimeManager.RoundTime((System.DateTime.Now - _openTime).TotalSeconds);
      var eventMessage = new Dictionary<string, object>() { { "Time", time } };
      _analitics.Event("window.look.craft", eventMessage);
      _statisticsInc.Fire("interface.craft.exit");
      _onBack.Fire();
      // The interstitial is requested after the back signal has fired.
      _interstitialController.Show();
    }

    private ICrafting Find(string search)
    {
      return _panels.Single(x => x.Uid == search);
    }

    /// <summary>
    /// The recipes panel is cast to RecipesManager; the cast throws if the "Recipes" panel is a
    /// different ICrafting type.
    /// </summary>
    public void Open(string value)
    {
      ((RecipesManager)_recipes).FocusOnRecipie(value);
    }
  }
}

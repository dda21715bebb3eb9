/*
 * Manages the bank window built around the IBank panel whose Uid is "RegularIAPs", which is picked
 * from the injected list at construction. Show attaches that panel, plus the health HUD when the
 * active scene is "Game", before the base show. Hide detaches the panel again. Open only records
 * the opening time. Close sends the rounded number of seconds since that time as an analytics
 * event, then fires back.
 */
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Other;
using Survival.Interfaces;
using Survival.Views.UIView;
using Survival.Windows.Panels;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace Survival.Windows
{
  public class BankManager : AbstractWindowManager, IOpen<string>, IRootWindow
  {
    private readonly UIBankView _view;
    private readonly OnBack _onBack;

    private readonly HealthManager _healthManager;
    private readonly AnalyticsManager _analitics;

    private readonly IBank _iAPs;

    private readonly List<IBank> _panels;

    private DateTime _openTime;

    private bool _isPause;
    private bool _isOpen;

    public BankManager(UIBankView view, OnBack onBack,
                       List<IBank> panels, HealthManager healthManager,
                       AnalyticsManager analitics)
                       : base(view)
    {
      _panels = panels;

      _healthManager = healthManager;
      _analitics = analitics;

      // Single throws when no panel or more than one panel has this Uid, so construction fails in
      // either case.
      _iAPs = Find("RegularIAPs");

      _view = view;
      _onBack = onBack;
    }

    public bool IsOpen => _isOpen;

    public override void Hide(Action onComplete)
    {
      _isOpen = false;
      _view.DetachPanel(_iAPs);
      base.Hide(onComplete);
    }

    public override void Show()
    {
      _isOpen = true;
      _view.AttachMain(_iAPs);
      // The health bar is attached on top only when the active scene is named "Game"; in other
      // scenes the bank shows without it.
      if (SceneManager.GetActiveScene().name == "Game")
      {
          _view.AttachTop(_healthManager);
      }      
      base.Show();
    }

    public override void Listen()
    {
      _view.Listen(Close);
      _iAPs.Listen();
    }

    public override void Unlisten()
    {
      _view.Unlisten();
      _iAPs.Unlisten();
    }

    public void Open(string value)
    {
      // Only the time is recorded here; Close measures the viewing time from this moment.
      _openTime = System.DateTime.Now;
    }

    private void Close()
    {
      // For example, opened at 12:00:00 and closed at 12:00:07.4: the 7.4 seconds are passed to
      // TimeManager.RoundTime, and the result is sent under the "Time" key.
      var time = TimeManager.RoundTime((System.DateTime.Now - _openTime).TotalSeconds);
      var eventMessage = new Dictionary<string, object>() { { "Time", time } };
      _analitics.Event("window.look.bank", eventMessage);
      _onBack.Fire();
    }

    private IBank Find(string search)
    {
      return _panels.Single(x => x.Uid == search);
    }
  }
}

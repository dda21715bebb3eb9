using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Joys;
using Acme.Localization.Signals;
using DefaultNamespace;
using Setting.Models;
using Survival.Views;

namespace Survival.Windows
{
	/// <summary>
	/// The pause window (settings): the sound volume, the look sensitivity, vibration on or off and
	/// the graphics (cel shading) on or off, each saved as it changes; the language button makes the
	/// shown texts read again. Close goes back to the game.
	/// </summary>
	public class PauseManager : AbstractWindowManager, IRootWindow
	{
		private const string VolumeKey = "Settings.Volume";
		private const string SensivityKey = "Settings.Sensivity";
		private const string VibrationKey = "Settings.Vibration";
		private const string GraphicsKey = "Settings.Graphics";

		private readonly UIPauseView _view;
		private readonly OnBack _onBack;
		private readonly AdvertiseShow _advertise;
		private readonly JoysPlayerSettings _joys;
		private readonly GameSettings _settings;
		private readonly IDataService _data;
		private readonly LocalizationSignal.OnLanguageChanged _languageChanged;

		public PauseManager(UIPauseView view, OnBack onBack, AdvertiseShow advertise, JoysPlayerSettings joys, GameSettings settings,
			IDataService data, LocalizationSignal.OnLanguageChanged languageChanged) : base(view)
		{
			_view = view;
			_onBack = onBack;
			_advertise = advertise;
			_joys = joys;
			_settings = settings;
			_data = data;
			_languageChanged = languageChanged;
		}

		public override void Show()
		{
			// The saved values are set before listening, so setting the sliders saves nothing.
			if (_data.Has(VolumeKey))
				_advertise.SetVolume(_data.GetFloat(VolumeKey));
			if (_data.Has(SensivityKey))
				_joys.Joys.Sensitivity = _data.GetFloat(SensivityKey);
			if (_data.Has(VibrationKey))
				_settings.Vibration = _data.GetBool(VibrationKey);
			_view.SetVolume(_advertise.GetVolume());
			_view.SetSensivity(_joys.Joys.Sensitivity);
			_view.SetVibration(_settings.Vibration);
			_view.SetGraphics(_data.GetBool(GraphicsKey));
			base.Show();
		}

		public override void Listen()
		{
			_view.Listen(_onBack.Fire, OnVolume, OnSensivity, _languageChanged.Fire, OnVibrate, OnGraphics);
		}

		private void OnVolume(float value)
		{
			_advertise.SetVolume(value);
			_data.SetFloat(VolumeKey, value);
		}

		private void OnSensivity(float value)
		{
			_joys.Joys.Sensitivity = value;
			_data.SetFloat(SensivityKey, value);
		}

		private void OnVibrate()
		{
			_settings.Vibration = !_settings.Vibration;
			_data.SetBool(VibrationKey, _settings.Vibration);
			_view.SetVibration(_settings.Vibration);
		}

		private void OnGraphics()
		{
			var cellShader = !_data.GetBool(GraphicsKey);
			_data.SetBool(GraphicsKey, cellShader);
			_view.SetGraphics(cellShader);
		}
	}
}

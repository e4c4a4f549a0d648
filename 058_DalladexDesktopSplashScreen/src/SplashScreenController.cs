/*
 * Keeps at most one splash window open and closes it once a minimum display time has passed and
 * loading is reported done. The string-based ShowSplashScreen builds a view model from product
 * features, localized captions and a trial countdown, then passes it to the view-model overload.
 * That overload opens the window and starts a timer. Timer ticks and the parameterless
 * HideSplashScreen share the _timerUp and _loadDone flags, and both lead into DipsoseSplashScreen,
 * which closes the window only when both flags are set.
 */
using System;
using System.Threading;

using SyneRa;
using Dalladex.LocalApplicationData;
using Dalladex.UiLocalization;
using Dalladex.Desktop.SplashScreen.Views;

namespace Dalladex.Desktop.SplashScreen
{
	public class SplashScreenController
	{
		private static Lazy<SplashScreenController> _instance = new Lazy<SplashScreenController>(() => { return new SplashScreenController(); });
		private Views.SplashScreen _splashScreen;
		private Timer _timer;
		private bool _timerUp;
		private bool _loadDone;
		private int _postTimerTicks;

		private SplashScreenController()
		{
		}

		public static SplashScreenController Instance => _instance.Value;

		#region Overloaded methods

		public void ShowSplashScreen(Boolean isTrial, String version)
		{
			var viewModel = new SplashScreenViewModel();

			viewModel.ProductName = SyneRa.Features.Instance().GetProductTitle();
			viewModel.EditionName = UiCaptions.GetEditionString(isTrial);

			if (isTrial)
			{
				viewModel.DaysRemaining = UiCaptions.TrialDaysRemainingCaption.Translate() + ": " + this.GetTrialDaysRemaining();
			}
			else
			{
				viewModel.DaysRemaining = "";
			}

			viewModel.VersionNumber = "[" + version + "]";
			viewModel.CopyrightCaption = UiCaptions.GetCopyrightString();
			viewModel.DisclaimerCaption = UiCaptions.InternationalCopyrightDisclaimerCaption.Translate();

			String startHexColor;
			String endHexColor;
			this.GetGradientColors(out startHexColor, out endHexColor);

			viewModel.GradientStartHexColor = startHexColor;
			viewModel.GradientEndHexColor = endHexColor;

			this.ShowSplashScreen(viewModel);
		}

		public void ShowSplashScreen(SplashScreenViewModel viewModel)
		{
			// A second show while a window is open is ignored, along with its view model.
			if (this._splashScreen != null)
				return;

			this._splashScreen = new Views.SplashScreen(viewModel);
			this._splashScreen.Show();

			_timerUp = false;
			_loadDone = false;
			_postTimerTicks = 0;
			// The first tick comes after 2500 ms and marks the minimum time as up; later ticks
			// every 1000 ms count toward a forced close.
			_timer = new Timer(HideSplashScreen, null, 2500, 1000);
		}

		/// <summary>
		/// Timer callback: tick 1 sets _timerUp, ticks 2–4 raise _postTimerTicks to 3, and tick 5
		/// sees 3 and sets _loadDone, so the window closes by about 6.5 s even if loading is never
		/// reported done.
		/// </summary>
		public void HideSplashScreen(Object x)
		{
			if (_timerUp)
			{
				if (_postTimerTicks >= 3)
				{
					_loadDone = true;
				}

				_postTimerTicks += 1;
			}
			_timerUp = true;

			this.DipsoseSplashScreen();
		}

		/// <summary>
		/// Marks loading done; if this is called before the first tick, the window stays open until
		/// that tick closes it.
		/// </summary>
		public void HideSplashScreen()
		{
			_loadDone = true;
			this.DipsoseSplashScreen();
		}

		public void UpdateSplashScreenNotice(String notice)
		{
			if (this._splashScreen == null)
				return;

			this._splashScreen.SetNotice(notice);
		}

		#endregion

		#region Private methods
		private void DipsoseSplashScreen()
		{
			if (this._splashScreen == null)
				return;

			// When called off the window's thread, such as from a timer callback, the same method
			// is re-run synchronously on the window's dispatcher.
			if (!this._splashScreen.Dispatcher.CheckAccess())
			{
				this._splashScreen.Dispatcher.Invoke(this.DipsoseSplashScreen);
				return;
			}
			if (_loadDone && _timerUp)
			{
				this._splashScreen.Close();
				this._splashScreen = null;
				_timer.Dispose();
			}
		}

		private void GetGradientColors(out String startColor, out String endColor)
		{
			endColor = "#000000";
			switch (SyneRa.Features.Instance().Product)
			{
				case Product.MASSPlus:
				case Product.PrimeRIOMassPlus:
					startColor = "#F40344";
					break;
				case Product.Engine:
					startColor = "#DDA92E";
					break;
				case Product.MapperPlus:
				case Product.Counter:
				case Product.Delayer:
				case Product.Annotator:
				case Product.Extractor:
				case Product.TableMapper:
				case Product.Matchmaker:
				case Product.PrimeEng:
					startColor = "#208424";
					break;
				default:
					startColor = "#377491";
					break;
			}
		}

		private Int32 GetTrialDaysRemaining()
		{
			DateTime firstLoadDate = LocalApplicationDataManager.Instance().GetFirstLoadDate();
			// Counts whole days since first load; for example, a first load ten days ago gives 10,
			// leaving 20 days, and the result is clamped at 0 after day 30.
			Double days = Math.Floor(((TimeSpan)(DateTime.Today.Date - firstLoadDate.Date)).TotalDays);
			Int32 trialDaysRemaining = (30 - (Int32)days);
			if (trialDaysRemaining < 0)
			{
				trialDaysRemaining = 0;
			}

			return trialDaysRemaining;
		}

		#endregion
	}
}

/*
 * Code-behind for the splash window: copies view-model text into its text blocks, paints a
 * two-stop gradient background, and updates the notice line with a forced render.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace Dalladex.Desktop.SplashScreen.Views
{
	public partial class SplashScreen
	{
		private delegate void RefreshDelegate();
		private static void Refresh(DependencyObject obj)
		{
			// Synchronously invoking an empty delegate at Render priority waits until queued work
			// at that priority has run, so changed text is drawn before the call returns.
			obj.Dispatcher.Invoke(DispatcherPriority.Render, new RefreshDelegate(delegate { }));
		}

		public SplashScreen()
		{
			this.InitializeComponent();
		}

		public SplashScreen(SplashScreenViewModel viewModel)
		{
			this.InitializeComponent();

			// Without a view model, the XAML defaults stay in place.
			if (viewModel == null)
				return;

			this.ProductTextBlock.Text = viewModel.ProductName;
			this.EditionTextBlock.Text = viewModel.EditionName;
			this.VersionTextBlock.Text = viewModel.VersionNumber;
			this.TrialDaysTextBlock.Text = viewModel.DaysRemaining;
			this.CopyrightTextBlock.Text = viewModel.CopyrightCaption;
			this.DisclaimerTextBlock.Text = viewModel.DisclaimerCaption;
			this.NoticeTextBlock.Text = string.Empty;

			var gradientStopCollection = new GradientStopCollection();

			var color = ColorConverter.ConvertFromString(viewModel.GradientStartHexColor);
			if (color != null)
				gradientStopCollection.Add(new GradientStop((Color)color, 0));
			color = ColorConverter.ConvertFromString(viewModel.GradientEndHexColor);
			if (color != null)
				gradientStopCollection.Add(new GradientStop((Color)color, 1));

			// Stops sit at offsets 0 and 1; the end point (1,3) runs the gradient mostly downward
			// across the grid.
			this.BackgroundGrid.Background = new LinearGradientBrush(gradientStopCollection, new Point(0, 0), new Point(1, 3));
		}

		public void SetNotice(string notice)
		{
			this.NoticeTextBlock.Text = string.IsNullOrEmpty(notice) ? "" : notice;
			Refresh(this.NoticeTextBlock);
		}
	}
}

using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.Utilities;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using System.Windows.Media.Animation;
using System.Media;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
	/// <summary>
	/// Interaction logic for RadioStackView.xaml
	/// </summary>
	public partial class RadioStackView
	{
		/// <summary>
		/// The cast throws if DataContext is set to any other type.
		/// </summary>
		private RadioStackViewModel Vm => (RadioStackViewModel) DataContext;

		private bool adf1CountUp = true;     // Direction of the ADF 1 timer
		private bool adf2CountUp = true;     // Direction of the ADF 2 timer
		/// <summary>
		/// The run timers tick once a second. The set timers use the same 1 s as the long-press
		/// threshold.
		/// </summary>
		private readonly DispatcherTimer adf1Timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 1) };
		private readonly DispatcherTimer adf2Timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 1) };
		private readonly DispatcherTimer adf1SetTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 1) };
		private readonly DispatcherTimer adf2SetTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 1) };
		private bool adf1SetTimerElapsed;
		private bool adf2SetTimerElapsed;
		/// <summary>
		/// 3599 s is 59:59, the largest value the timers show. It is the default countdown preset.
		/// </summary>
		private double resetValueAdf1 = 3599;
		private double resetValueAdf2 = 3599;
		private TimerStatus adf1TimerStatus;
		private TimerStatus adf2TimerStatus;
		private readonly SoundPlayer player = new SoundPlayer
		{
			SoundLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "Media\\Windows Ding.wav")
		}; // Sound to play at the end of time

		// Enum used to control the timer status
		private enum TimerStatus
		{
			Reset = 0,
			Running = 1,
			Stopped = 2
		}

		// Constructor
		public RadioStackView()
		{
			// Create event handlers
			adf1Timer.Tick += adf1TimerTick;
			adf2Timer.Tick += adf2TimerTick;
			adf1SetTimer.Tick += Adf1SetTimerTick;
			adf2SetTimer.Tick += Adf2SetTimerTick;

			// Initialize component
			InitializeComponent();

			// Handle messages to set focus to the default radio control
			Messenger.Default.Register<PaneActivatedMessage>(this, message =>
			{
				if (message.NewPane == Common.PaneTypes.Time)
				{
					xCom1RadioButton.Focus();
				}
			});
			Messenger.Default.Register<EngineStartedMessage>(this, message =>
			{
				EngineParameters source = (EngineParameters)message.Source;
				// The pane shakes only when the started engine belongs to the user aircraft while
				// the stack does not control the flight, or to another aircraft while it does.
				if (Vm != null && source?.ParentFlight?.Aircraft != null && Vm != null &&
					(Vm.RadioStackControlsFlight && !source.ParentFlight.Aircraft.IsUserAircraft || !Vm.RadioStackControlsFlight && source.ParentFlight.Aircraft.IsUserAircraft))
				{
					// Each leg lasts 50 ms and swings between -5 and +5 px. Five auto-reversed
					// repeats make about 500 ms in all.
					var anim = new DoubleAnimation
					{
						From = -5,
						To = 5,
						Duration = TimeSpan.FromMilliseconds(50),
						RepeatBehavior = new RepeatBehavior(5.0),
						AutoReverse = true
					};
					xShakeTransform.BeginAnimation(TranslateTransform.YProperty, anim);
				}
			});
		}

		// Used to check if the ADF timers 1 or 2 are elapsed an need some specific actions to be taken
		private void adf1TimerTick(object sender, EventArgs e)
		{
			// Each 1 s tick adds or removes one second. Counting up from 3599 (59:59) wraps to 0
			// instead of reaching an hour.
			double countValue = Vm.Adf1Timer.TotalSeconds + (adf1CountUp ? 1 : -1);

			// The max limit of the timer is 1 hour, playing this sound when the if statement end
			// (count 3599 to 0 secs) will ensure to only produce the sound once per elapsed time
			if (countValue > 3599)
			{
				countValue = 0;
			}

			Vm.Adf1Timer = TimeSpan.FromSeconds(countValue);

			// It is necessary to check if the timer is going downward and countValue == 0 (bottom limit)
			if (!adf1CountUp && countValue == 0)
			{
				// Only a countdown that reaches 0 stops, sounds and reloads its preset. Counting
				// up never ends by itself.
				adf1Timer.Stop();

				// If the player has been set with a valid sound file then play this sound as the timer is elapsed 1/2
				if (File.Exists(player.SoundLocation))
				{
					// A sound file that fails to load or play is ignored, so the tick never
					// throws.
					try
					{
						player.Load();
						player.Play();
					}
					catch { } // Prevent exception if loading and playing the file fail
				}

				// Set the timer value back to the reset count value (using a tertiary operator) and restore the FixedTimerStatus
				Vm.Adf1Timer = TimeSpan.FromSeconds(adf1CountUp ? 0 : resetValueAdf1);
				adf1TimerStatus = TimerStatus.Reset;
			}
		}

		// Used to check if the ADF timer 2 is elapsed an need some specific actions to be taken
		private void adf2TimerTick(object sender, EventArgs e)
		{
			// Each 1 s tick adds or removes one second. Counting up from 3599 wraps to 0.
			double countValue = Vm.Adf2Timer.TotalSeconds + (adf2CountUp ? 1 : -1);

			// The max limit of the timer is 1 hour, playing this sound when the if statement end
			// (count 3599 to 0 secs) will ensure to only produce the sound once per elapsed time
			if (countValue > 3599)
			{
				countValue = 0;
			}

			Vm.Adf2Timer = TimeSpan.FromSeconds(countValue);

			// It is necessary to check if the timer is going downward and countValue == 0 (bottom limit)
			if (!adf2CountUp && countValue == 0)
			{
				// Only a countdown that reaches 0 stops, sounds and reloads its preset.
				adf2Timer.Stop();

				// If the player has been set with a valid sound file then play this sound as the timer is elapsed 2/2
				if (File.Exists(player.SoundLocation))
				{
					try
					{
						player.Load();
						player.Play();
					}
					catch { } // Prevent exception if loading and playing the file fail
				}

				// Set the timer value back to the reset count value (using a tertiary operator) and restore the FixedTimerStatus
				Vm.Adf2Timer = TimeSpan.FromSeconds(adf2CountUp ? 0 : resetValueAdf2);
				adf2TimerStatus = TimerStatus.Reset;
			}
		}

		// Used to keep track of the press and hold long left mouse button action in ADF timer 1
		private void Adf1SetTimerTick(object sender, EventArgs e)
		{
			// Indicate that the timer has been elapsed
			adf1SetTimer.Stop();

			// Toggle the count timer direction, i.e. the timer direction toggle (Up or Down)
			adf1CountUp = !adf1CountUp;

			// Set the timer value to its start value, this is done to provide a direct visual indication that the direction has toggled
			Vm.Adf1Timer = TimeSpan.FromSeconds(adf1CountUp ? 0 : resetValueAdf1);

			// The value in the timer direction toggle (Up or Down)
			Vm.Adf1TimerCountUp = adf1CountUp ? "UP" : "DN";

			// Indicate that the tick has been elapsed
			adf1SetTimerElapsed = true;
		}

		// Used to keep track of the press and hold long left mouse button action in ADF timer 2
		private void Adf2SetTimerTick(object sender, EventArgs e)
		{
			// Indicate that the timer has been elapsed
			adf2SetTimer.Stop();

			// Toggle the count timer direction, i.e. the timer direction toggle (Up or Down)
			adf2CountUp = !adf2CountUp;

			// Set the timer value to its start value, this is done to provide a direct visual indication that the direction has toggled
			Vm.Adf2Timer = TimeSpan.FromSeconds(adf2CountUp ? 0 : resetValueAdf2);

			// The value in the timer direction toggle (Up or Down)
			Vm.Adf2TimerCountUp = adf2CountUp ? "UP" : "DN";

			// Indicate that the tick has been elapsed
			adf2SetTimerElapsed = true;
		}

		// Specific methods for the ADF timer 1
		private void Adf1TimerMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Swap Active and Standby ADF 1 for a RadioStackView, not for a RadioStackPanel which just returns
			if (e.ClickCount == 2)
			{
				// A double-click swaps frequencies and skips all timer handling for that press.
				Vm.Adf1FrqEtCommand.Execute(null);
				return;
			}

			// Set the timer 1 direction false, i.e. countdown not countup
			if (adf1TimerStatus == TimerStatus.Reset)
			{
				// If the button is still down when the 1 s hold timer ticks, the press counts as a
				// long press and toggles UP/DN. Only a timer in Reset can be toggled.
				adf1SetTimerElapsed = false;
				adf1SetTimer.Start();
			}
		}

		private void Adf1TimerMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Ensure the timer action only occurs on single click
			if (e.ClickCount == 2)
			{
				// The release of a double-click is ignored, so the click that swapped frequencies
				// does not also run the timer cycle.
				return;
			}

			switch (adf1TimerStatus)
			{
				// Releasing after a long press that already flipped the direction only clears the
				// flag. The timer must not start on that same release.
				case TimerStatus.Reset when adf1SetTimerElapsed:
					adf1SetTimerElapsed = false;
					break;
				// A short click from Reset cancels the pending hold timer before its 1 s tick can
				// flip the direction, then starts counting.
				case TimerStatus.Reset:
					adf1SetTimer.Stop();
					adf1TimerStatus = TimerStatus.Running;
					adf1Timer.Start();
					break;
				// Each single click moves one step in the cycle Reset, Running, Stopped, Reset.
				case TimerStatus.Running:
					adf1Timer.Stop();
					adf1TimerStatus = TimerStatus.Stopped;
					break;
				// From Stopped, a click reloads the start value for the current direction, which
				// is 0 when counting up or the preset when counting down.
				case TimerStatus.Stopped:
					adf1SetTimer.Stop();
					Vm.Adf1Timer = TimeSpan.FromSeconds(adf1CountUp ? 0 : resetValueAdf1);
					adf1TimerStatus = TimerStatus.Reset;
					break;
			}
		}

		// Specific methods for the ADF timer 2
		private void Adf2TimerMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Swap Active and Standby ADF 2 for a RadioStackView, not for a RadioStackPanel which just returns
			if (e.ClickCount == 2)
			{
				Vm.Adf2FrqEtCommand.Execute(null);
				return;
			}

			// Set the timer 2 direction false, i.e. countdown not countup
			if (adf2TimerStatus == TimerStatus.Reset)
			{
				// If the button is still held when the 1 s hold timer ticks, the press counts as a
				// long press. Only a timer in Reset can be toggled.
				adf2SetTimerElapsed = false;
				adf2SetTimer.Start();
			}
		}

		private void Adf2TimerMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			// Ensure the timer action only occurs on single click
			if (e.ClickCount == 2)
			{
				return;
			}

			switch (adf2TimerStatus)
			{
				// Releasing after a long press that already flipped the direction only clears the
				// flag. The timer must not start on that same release.
				case TimerStatus.Reset when adf2SetTimerElapsed:
					adf2SetTimerElapsed = false;
					break;
				// A short click from Reset cancels the pending hold timer before it can toggle the
				// direction, then starts counting.
				case TimerStatus.Reset:
					adf2SetTimer.Stop();
					adf2TimerStatus = TimerStatus.Running;
					adf2Timer.Start();
					break;
				case TimerStatus.Running:
					adf2Timer.Stop();
					adf2TimerStatus = TimerStatus.Stopped;
					break;
				case TimerStatus.Stopped:
					adf2SetTimer.Stop();
					Vm.Adf2Timer = TimeSpan.FromSeconds(adf2CountUp ? 0 : resetValueAdf2);
					adf2TimerStatus = TimerStatus.Reset;
					break;
			}
		}

		// Mouse wheel actions on the radios
		private void ComRadioMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Mouse wheel changes between COM radios
			if (sender is RadNumericUpDown radio)
			{
				// The right half of the control steps 0.025 per notch. The left half multiplies
				// that by 40, giving 1.0 per notch, for example 118.000 to 119.000.
				radio.Value = radio.Value + (e.Delta > 0 ? 0.025 : -0.025) *
														 (e.GetPosition(radio).X > radio.ActualWidth / 2 ? 1 : 40);
			}
			e.Handled = true;
		}

		private void NavRadioMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Mouse wheel changes between NAV radios
			if (sender is RadNumericUpDown radio)
			{
				// The right half steps 0.05 per notch. The left half multiplies that by 20, giving
				// 1.0 per notch.
				radio.Value = radio.Value + (e.Delta > 0 ? 0.05 : -0.05) *
														 (e.GetPosition(radio).X > radio.ActualWidth / 2 ? 1 : 20);
			}
			e.Handled = true;
		}

		private void AdfMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Mouse wheel changes between ADF frequencies
			if (sender is RadNumericUpDown radio)
			{
				// Right of three quarters of the width the step is 0.5 per notch. Anywhere else it
				// is 1.0.
				radio.Value = radio.Value + (e.Delta > 0 ? 0.5 : -0.5) *
														 (e.GetPosition(radio).X > radio.ActualWidth * 3 / 4 ? 1 : 2);
			}
			e.Handled = true;
		}

		private void Adf1TimerMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// The ADF timers are setup by periodically pressing and holding left mouse button until the timer toggle
			// Minute tens at the left of the text box and press and hold changes UP to DN. The number of seconds initially
			// set to 0 does not change. The purpose of this setup is so the ADF 1 timer can be counted down or up from. The
			// mouse wheel can be used to change the minutes.
			if (!adf1CountUp && adf1TimerStatus == TimerStatus.Reset)
			{
				// Fetch the up/down count value, determine the direction of the mouse wheel change
				resetValueAdf1 = Vm.Adf1Timer.TotalSeconds +
								((e.Delta > 0 ? 1 : -1) *
								((e.GetPosition(sender as TextBlock).X > xAdf1Timer.ActualWidth / 1.8) ? 1 : 60));

				// Ensure the reset value remain within bounds
				if (resetValueAdf1 > 3599)
				{
					// The preset stays within 0..3599 and wraps at both ends. For example, 3599 +
					// 1 becomes 0.
					resetValueAdf1 = 0;
				}
				// A step below zero wraps to the top. For example, 30 - 60 = -30 becomes 3599
				// (59:59), not 59:30.
				if (resetValueAdf1 < 0)
				{
					resetValueAdf1 = 3599;
				}

				// Display the new value in the text box
				Vm.Adf1Timer = TimeSpan.FromSeconds(resetValueAdf1);
				// The wheel is only consumed while a countdown is being preset in Reset. Otherwise
				// the event bubbles on.
				e.Handled = true;
			}
		}

		private void Adf2TimerMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// The ADF timers are setup by periodically pressing and holding left mouse button until the timer toggle
			// Minute tens at the left of the text box and press and hold changes UP to DN. The number of seconds initially
			// set to 0 does not change. The purpose of this setup is so the ADF 1 timer can be counted down or up from. The
			// mouse wheel can be used to change the minutes.
			if (!adf2CountUp && adf2TimerStatus == TimerStatus.Reset)
			{
				// Fetch the up/down count value, determine the direction of the mouse wheel change
				resetValueAdf2 = Vm.Adf2Timer.TotalSeconds +
								((e.Delta > 0 ? 1 : -1) *
								((e.GetPosition(sender as TextBlock).X > xAdf2Timer.ActualWidth / 1.8) ? 1 : 60));

				// Ensure the reset value remain within bounds
				if (resetValueAdf2 > 3599)
				{
					// The preset wraps the same way: 3599 + 1 becomes 0, and anything below 0
					// becomes 3599.
					resetValueAdf2 = 0;
				}
				if (resetValueAdf2 < 0)
				{
					resetValueAdf2 = 3599;
				}

				// Display the new value in the text box
				Vm.Adf2Timer = TimeSpan.FromSeconds(resetValueAdf2);
				// The wheel is only consumed while a countdown is being preset in Reset.
				e.Handled = true;
			}
		}

		private void TransponderCodeMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// An empty control is left as is and the wheel event is not handled.
			if (!(sender as RadNumericUpDown).Value.HasValue)
			{
				return;
			}

			// Skip 8 and 9
			var val = (sender as RadNumericUpDown).Value.Value + (e.Delta > 0 ? 1 : -1);
			// Each transponder digit stays within 0..7 and wraps, so 7 + 1 gives 0 and 0 - 1 gives
			// 7.
			if (val == 8)
			{
				val = 0;
			}

			if (val == -1)
			{
				val = 7;
			}

			(sender as RadNumericUpDown).Value = val;
			e.Handled = true;
		}

		private void AngleMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (!(sender as RadNumericUpDown).Value.HasValue)
			{
				return;
			}

			var val = (sender as RadNumericUpDown).Value.Value + (e.Delta > 0 ? 1 : -1);
			// Angles wrap within 0..359, so 359 + 1 gives 0 and 0 - 1 gives 359.
			if (val == 360)
			{
				val = 0;
			}

			if (val == -1)
			{
				val = 359;
			}

			(sender as RadNumericUpDown).Value = val;
			e.Handled = true;
		}

		private void AltitudeMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (!(sender as RadNumericUpDown).Value.HasValue)
			{
				return;
			}

			// One notch is 100, or 1000 with Shift held. The result is clamped to 0..99900.
			var val = (sender as RadNumericUpDown).Value.Value + (e.Delta > 0 ? 100 : -100) * ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift ? 10 : 1);
			val = MathExt.Limit(val, 0, 99900);
			(sender as RadNumericUpDown).Value = val;
			e.Handled = true;
		}

		private void VerticalSpeedMouseWheel(object sender, MouseWheelEventArgs e)
		{
			if (!(sender as RadNumericUpDown).Value.HasValue)
			{
				return;
			}

			// One notch is 100, or 300 with Shift held. The result is clamped to -99900..99900.
			var val = (sender as RadNumericUpDown).Value.Value + (e.Delta > 0 ? 100 : -100) * ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift ? 3 : 1);
			val = MathExt.Limit(val, -99900, 99900);
			(sender as RadNumericUpDown).Value = val;
			e.Handled = true;
		}

		// Eat the event for all preview standby radios
		private void xPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Weird bug: If the same radiobutton row appears initially both
			//			  on the stackpanel and stackview then the lower one
			//			  of the two rows does not accept input. The following
			//			  corrects the problem, eats the input events, but do
			//			  still process when the first mouse key is clicked.
			e.Handled = true;
		}

		// Eat double-clicks on standby radios
		private void StandbyPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Only handle single clicks
			if (e.ClickCount == 1)
			{
				// Single clicks are swallowed here, while double-clicks pass on to the handlers
				// that swap frequencies.
				e.Handled = true;
			}
		}

		// Double-click on the transparent part of the pane selects the best radiostack alternative
		private void RadioStackMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount == 2)
			{
				// Only a double-click on the background sends the message. A single click falls
				// through.
				Messenger.Default.Send(new RadioStackOnlyMessage(this));
				e.Handled = true;
			}
		}
	}
}

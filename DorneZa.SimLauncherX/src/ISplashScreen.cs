using System.Windows;
namespace DorneZa.SimLauncherX
{
	/// <summary>
	/// Lets the splash screen be closed without a dependency on its WPF type.
	/// </summary>
	public interface ISplashScreen
	{
		/// <summary>
		/// Called once loading has finished.
		/// </summary>
		void LoadComplete();
	}
}

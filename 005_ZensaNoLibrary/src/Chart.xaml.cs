/*
 * Defines a WPF user control whose only behavior is loading its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace ZensaNoLibrary
{
	public partial class Chart : UserControl
	{
		public Chart()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}
}

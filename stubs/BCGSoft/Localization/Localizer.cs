// Stand-in for the BCGSoft control library: the component that localizes the library's own texts
// on a form (not the vendor's code). This stand-in's texts are plain, so it holds nothing.
using System.ComponentModel;

namespace BCGSoft.Localization
{
	public class Localizer : Component
	{
	}
}

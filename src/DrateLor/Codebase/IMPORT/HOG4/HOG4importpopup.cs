using DrateLor.Codebase.IMPORT.MA2;
using DrateLor.Properties;
using Hog4Import;

namespace DrateLor.Codebase.IMPORT.HOG4
{
	/// <summary>
	/// Cuelist picker: the MA2 track picker on Settings.HOG4importpopup, which the HOG4 importer
	/// fills with "number$name£" entries and reads back as the chosen cuelist number.
	/// </summary>
	public class HOG4importpopup : MA2importpopup
	{
		public HOG4importpopup() : base(Hog4Importer.splitPopup(Settings.Default.HOG4importpopup), number => Settings.Default.HOG4importpopup = number, "HOG4 Cuelist Import")
		{
		}
	}
}

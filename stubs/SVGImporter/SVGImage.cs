// Stand-in for the SVG Importer plug-in's SVGImage (vector art on the UI canvas; state only, no rendering).
using UnityEngine;

namespace SVGImporter
{
	public class SVGImage : MonoBehaviour
	{
		public Color color = Color.white;
	}
}

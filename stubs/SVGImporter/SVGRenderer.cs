// Stand-in for the SVG Importer plug-in's SVGRenderer (vector art in the world; state only, no rendering).
using UnityEngine;

namespace SVGImporter
{
	public class SVGRenderer : MonoBehaviour
	{
		public Color color = Color.white;
		public int sortingOrder;
	}
}

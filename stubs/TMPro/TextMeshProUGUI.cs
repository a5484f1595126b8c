// Stand-in for TextMesh Pro's TextMeshProUGUI (text on the UI canvas).
namespace TMPro
{
	public class TextMeshProUGUI : TMP_Text
	{
	}
}

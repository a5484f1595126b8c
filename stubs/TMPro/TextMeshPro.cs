// Stand-in for TextMesh Pro's TextMeshPro (text placed in the world).
namespace TMPro
{
	public class TextMeshPro : TMP_Text
	{
	}
}

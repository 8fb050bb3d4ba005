// Stands in for NGUI's UIBasicSprite: the common base of sprites and textures, keeping how the image is laid out.
public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	[UnityEngine.SerializeField] protected Type mType = Type.Simple;

	public virtual Type type
	{
		get { return mType; }
		set { if (mType != value) { mType = value; MarkAsChanged(); } }
	}
}

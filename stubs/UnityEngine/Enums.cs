// Stand-in for small Unity engine enums the game names: Space, PrimitiveType, WrapMode, CameraClearFlags,
// FilterMode, FontStyle, KeyCode, TextureFormat, DeviceType (engine numbering kept).
namespace UnityEngine
{
	/// Coordinate space for Translate and Rotate.
	public enum Space
	{
		World = 0,
		Self = 1
	}

	/// Shapes GameObject.CreatePrimitive can make.
	public enum PrimitiveType
	{
		Sphere = 0,
		Cube = 3
	}

	/// How an animation behaves at its end.
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		ClampForever = 8
	}

	/// What a camera clears before drawing.
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	/// Texture sampling.
	public enum FilterMode
	{
		Point = 0,
		Bilinear = 1,
		Trilinear = 2
	}

	/// Text style.
	public enum FontStyle
	{
		Normal = 0,
		Bold = 1
	}

	/// Keys (only those the game reads).
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	/// Pixel formats of textures.
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}

	/// Kind of device the game runs on.
	public enum DeviceType
	{
		Unknown = 0,
		Handheld = 1,
		Console = 2,
		Desktop = 3
	}
}

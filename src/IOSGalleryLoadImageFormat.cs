/// <summary>
/// Image formats pinned explicitly, with PNG as 0 and JPEG as 1.
/// </summary>
public enum IOSGalleryLoadImageFormat {
	
	PNG = 0,
	JPEG = 1
}

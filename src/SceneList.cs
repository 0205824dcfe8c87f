/// <summary>
/// Every scene the game loads; each name is the scene's name.
/// </summary>
public enum SceneList
{
	Intro,
	PermissionScene,
	Main,
	Resource,
	MyRoom,
	Story,
	StoryCover,
	Competition,
	Date,
	Record,
	Ending,
	HisRoom,
	Prologue
}

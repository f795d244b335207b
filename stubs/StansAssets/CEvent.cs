// Stand-in for Stan's Assets UnionAssets.FLE CEvent (the "Flash-like events" event object): only named as the parameter of the project's DataEventHandlerFunction.
namespace UnionAssets.FLE
{
	public class CEvent
	{
	}
}

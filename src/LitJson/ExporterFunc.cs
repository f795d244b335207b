/*
 * Generic and non-generic delegates share one name, told apart by type-parameter count.
 */
namespace LitJson 
{

    public delegate void ExporterFunc <T> (T obj, JsonWriter writer);
	internal delegate void ExporterFunc (object obj, JsonWriter writer);
}

/*
 * Converter delegates: the generic one maps TJson to TValue, the internal one object to object.
 */
namespace LitJson
{

    public delegate TValue ImporterFunc <TJson,TValue> (TJson input);
    internal delegate object ImporterFunc (object input);
}

/*
 * Parameterless delegate whose invocation returns an IJsonWrapper.
 */
namespace LitJson
{

    public delegate IJsonWrapper WrapperFactory ();
}

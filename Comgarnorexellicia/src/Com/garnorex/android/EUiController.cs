/*
 * Declares a callback type taking one string and returning nothing.
 */
namespace com.garnorex.android
{
    delegate void UiEvent(string str);
}

/*
 * Converts browser messages of type ComponentEvent into ViewStateEvents through a shared CefSharp
 * binder; any other message type yields null.
 */
using CefSharp.ModelBinding;
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

class ComponentEventParser
{
	internal static readonly IBinder Binder = new DefaultBinder();
	public ViewStateEvent? Parse(CefSharpMessage message)
	{
		if (message.Type != "ComponentEvent") return null;
		return (ViewStateEvent)(CefSharpComponentEvent)Binder.Bind(message.Data, typeof(CefSharpComponentEvent));
	}
}

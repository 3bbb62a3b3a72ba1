/*
 * Turns a component event bound from a browser message into a ViewStateEvent. The type string is
 * parsed as an enum name, and the payload is reshaped by that type: field changes keep strings and
 * ints, or bind to a shape chosen by the element the event id points to, and file events bind to
 * their own data types. It uses the binder owned by ComponentEventParser.
 */
using System;
using System.Linq;
using Cyriren.Platform.ViewStates;
using Cyriren.Presentation.Elements;

namespace Cyriren.Platform.Cef;

class CefSharpComponentEvent
{
	internal static CefSharp.ModelBinding.IBinder Binder => ComponentEventParser.Binder;
	public string id { get; set; }
	public string type { get; set; }
	public object data { get; set; }

	public static implicit operator ViewStateEvent(CefSharpComponentEvent @event)
	{
		// A missing or unrecognised type name yields an event carrying only the id, and no payload
		// is parsed.
		if (@event.type is { } && System.Enum.TryParse(@event.type, out ViewStateEventType eventType))
		{
			if (@event.data is { })
			{
				return new ViewStateEvent(@event.id)
				{
					Type = eventType,
					Data = ParseEventData(@event, eventType),
				};
			}
			else
			{
				return new ViewStateEvent(@event.id)
				{
					Type = eventType
				};
			}
		}
		return new ViewStateEvent(@event.id);
	}

	static object? ParseEventData(CefSharpComponentEvent @event, ViewStateEventType eventType)
	{
		var data = @event.data;

		switch (eventType)
		{
			case ViewStateEventType.FieldChangedEvent:
			{
				if (data is string stringValue)
					return stringValue;
				if(data is int intValue)
					return intValue;
				// Other payloads depend on the target element, found by reading the event id as a
				// ViewId; a non-numeric id throws FormatException, and an unknown view throws.
				if (Service<IViewManager>.GetInstance().GetViewById((ViewId)int.Parse(@event.id)) is not { Element: { } element })
				{
					throw new Exception("Не найден ViewId");
				}
				if (element is FormatInput formatInput)
				{
					if (Binder.Bind(data, typeof(CefFormatFieldChangedEventData)) is CefFormatFieldChangedEventData eventData)
					{
						return (FormattableFieldChangedEventData)eventData;
					}
				}
				else if (element is DatePeriodInput datePeriodInput)
				{
					// Both ends must be present; a range with a missing end falls through, and the
					// raw data is returned.
					if (Binder.Bind(data, typeof(CefDateRange)) is CefDateRange cefDateRange && cefDateRange is { from: not null, to: not null })
					{
						return (DateRange)cefDateRange;
					}
				}
				else if (element is CalendarPeriodsEditor calendarPeriodsEditor)
				{
					if (Binder.Bind(data, typeof(CefDateRange[])) is CefDateRange[] cefDateRanges)
					{
						// Ranges with a missing end are dropped instead of failing the whole list,
						// so three ranges with one open end give an array of two.
						return cefDateRanges.Where(x => x is { from: not null, to: not null }).Select(x => (DateRange)x).ToArray();
					}
				}
			}
				break;
			case ViewStateEventType.FileUploadedEvent:
			{
				return (FileUploadedEventData)(CefFileUploadedEventData)Binder.Bind(data, typeof(CefFileUploadedEventData));
			}
			case ViewStateEventType.FileUploadFailedEvent:
			{
				return (FileUploadFailedEventData)(CefFileUploadFailedEventData)Binder.Bind(data, typeof(CefFileUploadFailedEventData));
			}
			case ViewStateEventType.AllFilesUploadedEvent:
			{
				return (AllFilesUploadedEventData)(CefAllFilesUploadedEventData)Binder.Bind(data, typeof(CefAllFilesUploadedEventData));
			}
			case ViewStateEventType.FileRemovedEvent:
			{
				return (FileRemovedEventData)(CefFileRemovedEventData)Binder.Bind(data, typeof(CefFileRemovedEventData));
			}
			case ViewStateEventType.FileClickEvent:
			{
				return (FileClickEventData)(CefFileClickEventData)Binder.Bind(data, typeof(CefFileClickEventData));
			}
		}

		// Reached when no type-specific binding applied or succeeded; the original unbound payload
		// is returned unchanged.
		return data;
	}
}

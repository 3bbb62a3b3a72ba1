/*
 * Receives a formatted field's raw and displayed text from the browser and converts them
 * implicitly into FormattableFieldChangedEventData.
 */
using Cyriren.Platform.ViewStates;

namespace Cyriren.Platform.Cef;

class CefFormatFieldChangedEventData
{
	public string value { get; set; }
	public string formattedValue { get; set; }
	public static implicit operator FormattableFieldChangedEventData(CefFormatFieldChangedEventData data)
	{
		return new FormattableFieldChangedEventData
		{
			Value = data.value,
			FormattedValue= data.formattedValue
		};
	}
}

/*
 * Asks the user to confirm closing a page by running window.confirm in the main window's browser
 * and returning their answer.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using CefSharp;

namespace Cyriren.Platform.Cef;

internal sealed class CefPageCloseDialog : IPageCloseDialog
{
    public async Task<bool> ConfirmAsync(string message)
    {
        if (System.Windows.Application.Current.MainWindow is not AppWindow window)
        {
            throw new InvalidOperationException("Окно приложения не доступно для подтверждения закрытия страницы.");
        }

        // Serializing makes the message a quoted string literal, so quotes or newlines in it
        // cannot break the script.
        var script = $"window.confirm({JsonSerializer.Serialize(message)})";
        var response = await window.Browser.EvaluateScriptAsync(script);

        // A failed evaluation or a non-boolean result throws rather than counting as a refusal.
        if (response.Success && response.Result is bool result)
        {
            return result;
        }

        throw new InvalidOperationException("Не удалось получить ответ на подтверждение закрытия страницы.");
    }
}

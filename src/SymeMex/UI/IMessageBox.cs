/*
 * Message-box abstraction that returns the WPF MessageBoxResult. It offers plain, yes/no, cancel
 * and error prompts, and some overloads take Action callbacks. ShowMessageAsync is the variant
 * marked as callable from any thread, while ShowMessage is marked as usually called on the UI
 * thread.
 */
using System;
using System.Linq;

namespace SymeMex.UI
{
    public interface IMessageBox
    {
        System.Windows.MessageBoxResult ShowMessage(string strMessage);                                       //(Usually called from UI thread)
        System.Windows.MessageBoxResult ShowMessage(string strMessage, Action okfunction);
        System.Windows.MessageBoxResult ShowMessageWithYesNo(string strMessage, Action okfunction, Action cancelfunction);
        System.Windows.MessageBoxResult ShowMessageYesNo(string strMessage);
        System.Windows.MessageBoxResult ShowMessageWithCancel(string strMessage);
        System.Windows.MessageBoxResult ShowErrorMessage(string strMessage);
        System.Windows.MessageBoxResult ShowErrorMessage(string strMessage, Action okfunction);
        System.Windows.MessageBoxResult ShowMessageAsync(string strMessage);                                  //(To be called from any thread)
    }
}

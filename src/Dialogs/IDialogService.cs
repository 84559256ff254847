/*
 * Abstraction for showing a message box or a titled modal dialog bound to a view model.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight;

namespace FillBlank.Dialogs
{
    public interface IDialogService
    {
        MessageBoxResult ShowMessageBox(string content, string title, MessageBoxButton buttons);
        void ShowDialog(ViewModelBase viewModel, String title);
    }
}

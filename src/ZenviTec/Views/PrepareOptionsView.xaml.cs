/*
 * Subscribes to each new PrepareOptions data context and unsubscribes from the old one, so only
 * the current view model drives the browser control. Property changes are passed to the view's
 * dispatcher before they touch the browser. Body goes out to the page through the setBody script
 * and comes back through getBody, and a flag stops that read-back from being written into the page
 * again.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using ZenviTec.Models.Enum;
using ZenviTec.ViewModels;

namespace ZenviTec.Views
{
    /// <summary>
    /// Keeps the message editor page (PrepareOptions.HtmlUri) and PrepareOptions.Body in step: the
    /// page shows Body when it loads or Body changes, and Body takes the page's text before send.
    /// A change of a row's recipient type runs RecipientTypeCommand with that row.
    /// </summary>
    public partial class PrepareOptionsView : UserControl
    {
        /// <summary>
        /// True only while Send_Click runs, so the Body change it causes is not pushed back into
        /// the page.
        /// </summary>
        private bool readingBody;

        public PrepareOptionsView()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (e.OldValue is PrepareOptions oldOptions)
                    oldOptions.PropertyChanged -= Options_PropertyChanged;
                if (e.NewValue is PrepareOptions options)
                {
                    options.PropertyChanged += Options_PropertyChanged;
                    Navigate(options.HtmlUri);
                }
            };
        }

        private PrepareOptions Options => DataContext as PrepareOptions;

        private void Options_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                if (e.PropertyName == nameof(PrepareOptions.HtmlUri))
                    Navigate(Options?.HtmlUri);
                else if (e.PropertyName == nameof(PrepareOptions.Body) && !readingBody)
                    ShowBody();
            });
        }

        private void Navigate(Uri uri)
        {
            if (uri != null)
                MessageEditor.Navigate(uri);
        }

        private void MessageEditor_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // The page's setBody script exists only once the page has loaded, so the body is
            // pushed again after every navigation.
            ShowBody();
        }

        private void ShowBody()
        {
            try
            {
                // Document is null until a page has loaded; a failing script call is logged, not
                // thrown.
                if (MessageEditor.Document != null)
                    MessageEditor.InvokeScript("setBody", Options?.Body ?? string.Empty);
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
            }
        }

        private void Send_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                readingBody = true;
                // Convert.ToString gives an empty string when the script returns null.
                if (Options != null && MessageEditor.Document != null)
                    Options.Body = Convert.ToString(MessageEditor.InvokeScript("getBody"));
            }
            catch (Exception ex)
            {
                App.Logger.Log(LogLevels.ERROR, ex);
            }
            finally
            {
                readingBody = false;
            }
        }

        private void RecipientType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var row = (sender as FrameworkElement)?.DataContext;
            // RemovedItems is empty when a row's first value is set, so the command runs only when
            // a type is changed from an earlier one.
            if (e.RemovedItems.Count > 0 && row != null && Options?.RecipientTypeCommand.CanExecute(row) == true)
                Options.RecipientTypeCommand.Execute(row);
        }
    }
}

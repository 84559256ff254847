/*
 * Chooses the template for each new content by convention, loading the application resource named
 * after the content's type.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace FillBlank.Control
{
    class ConventionContentControl : ContentControl
    {
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);

            // For example, MainViewModel gives "Main" and the key "MainTemplate"; content must be
            // non-null, with "ViewModel" in its type name.
            var typeName = newContent.GetType().Name;
            var templateName = String.Format("{0}Template",
                typeName.Substring(0, typeName.IndexOf("ViewModel")));
            ContentTemplate = (DataTemplate)Application.Current.Resources[templateName];
        }
    }
}

/*
 * Contract for editable display settings: a caption, three Top/Left integer pairs and three fonts
 * with sizes. Modified marks unsaved changes, Reload discards them and Save persists them.
 */
using System.Windows.Media;

namespace FillBlank.Model
{
    internal interface ISettingsModel
    {
        string Caption { get; set; }

        int DTop { get; set; }

        int DLeft { get; set; }

        int FTop { get; set; }
        int FLeft { get; set; }

        int BTop { get; set; }
        int BLeft { get; set; }

        FontFamily FntTitle { get; set; }

        double FntTitleSize { get; set; }

        FontFamily FntData { get; set; }

        double FntDataSize { get; set; }

        FontFamily FntText { get; set; }

        double FntTextSize { get; set; }

        void Reload();
        void Save();
        bool Modified { get; }
    }
}

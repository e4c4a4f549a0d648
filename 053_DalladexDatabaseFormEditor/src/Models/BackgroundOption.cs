using Dalladex.Database.FormEditor.Enums;

namespace Dalladex.Database.FormEditor.Models
{
    /// <summary>
    /// The form background chosen in the background options dialog: none, a colour or an image.
    /// </summary>
    public class BackgroundOption
    {
        public BackgroundOptions BackgroundOptions { get; set; }

        public string Color { get; set; }

        public string ImagePath { get; set; }
    }
}

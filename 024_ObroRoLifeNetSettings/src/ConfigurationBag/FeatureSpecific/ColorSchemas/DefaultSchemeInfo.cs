/*
 * Plain data holder for one color scheme. The constructor fills the display colors with defaults,
 * while Id, Name and LeadTypesInfo stay at 0 or null until the caller sets them.
 */
using System.Drawing;

namespace ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas
{
    internal class DefaultSchemeInfo
    {
        public DefaultSchemeInfo()
        {
            TargetZoneColor = Color.LightGreen;
            // FromArgb with three arguments gives a fully opaque color.
            PauseIndicatorColor = Color.FromArgb(255, 230, 80);
            RecoilIndicatorColor = Color.Orange;
            BackColor = Color.White;
            ForeColor = LeadConfiguration.DefaultLeadColor;
            GridColor = Color.FromArgb(255, 176, 216);
        }

        public int Id;

        public string Name;
        public Color RecoilIndicatorColor;

        public Color GridColor;
        public Color BackColor;
        public Color ForeColor;
        public Color TargetZoneColor;
        public Color PauseIndicatorColor;

        public LeadTypeInfo[] LeadTypesInfo;
    }
}

/*
 * Checks the BMI plugin's resource strings and its settings singleton, including that
 * Msg_BmiAdded's placeholders take a date, a number and a label.
 */
namespace Melvera.NDoctor.Tests
{
    using System;
    using System.Globalization;

    using Melvera.NDoctor.Plugins.BmiRecord.Properties;

    using Xunit;

    public class BmiRecordTests
    {
        #region Methods

        [Fact]
        public void MessagesReadTheEmbeddedStrings()
        {
            Assert.Equal("Date de l'IMC", Messages.Title_BmiDate);
            var date = new DateTime(2026, 3, 4, 5, 6, 0);
            // InvariantCulture fixes the day name, date layout and decimal point, so the expected
            // text holds on any machine.
            Assert.Equal(
                "A new BMI has been recorded Wednesday, 04 March 2026 05:06, with a result of 22.5kg/m² (Normal). Do you want to save it?",
                string.Format(CultureInfo.InvariantCulture, Messages.Msg_BmiAdded, date, 22.5, "Normal"));
        }

        [Fact]
        public void SettingsDefaultIsSynchronizedSingleton()
        {
            Assert.True(Settings.Default.IsSynchronized);
            Assert.Same(Settings.Default, Settings.Default);
        }

        #endregion Methods
    }
}

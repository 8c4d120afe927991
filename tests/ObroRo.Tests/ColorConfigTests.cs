/*
 * Drives the colour scheme editor on its own STA thread and checks that schemes are listed,
 * renamed, recoloured and saved through the configuration service, and that a new scheme gets an
 * id no other scheme holds. Each test registers the standard services first, and Dispose registers
 * the defaults again for the next test in the shared collection. The first test answers the modal
 * dialogs with a WinForms timer on the UI thread and passes results out through captured locals.
 * It asserts on the test thread after Join. Each finally block puts the settings back: the rename
 * is undone and saved, and the unsaved removal is dropped by a reload.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ObroRo.CSS.ToolBox.ColorConfig;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.Interop.LifenetInterfaceDefs;
using ApplicationContext = ObroRo.LifeNetSettings.Abstract.ApplicationContext;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.ColorSchemas.Abstract;
using Xunit;

namespace ObroRo.Tests
{
    [Collection("ApplicationWideServices")]
    public class ColorConfigTests : IDisposable
    {
        public void Dispose()
        {
            new DefaultServices().RegisterAll();
        }

        [Fact]
        public void EditorOpensOnTheSchemesAndSavesARenamedScheme()
        {
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
            // The form edits this same ColorSchemas instance, and the reload below reads into it,
            // so both steps show through it.
            var colorSchemas = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.ColorSchemas;
            var configured = colorSchemas.Select(s => s.Name).ToArray();
            var originalName = configured[0];
            // Kept so the finally block can restore the scheme's lead II colour.
            var originalLeadColor = colorSchemas.First().GetColor(Lead_Type.LEAD_II);
            // The GUID suffix makes the name unique, so the Contains check cannot match a scheme
            // that already existed.
            var newName = "Renamed " + Guid.NewGuid().ToString("N");
            string[] listed = null;
            var editorCount = 0;
            var settingsChanged = false;
            var leadColor = Color.FromArgb(12, 34, 56);
            // An exception on the UI thread would not reach xunit, so it is stored here and
            // reported after Join.
            Exception failure = null;

            var ui = new Thread(() =>
            {
                try
                {
                    using (var form = new ColorConfigForm(colorSchemas, new ControlsVisibilityManager()))
                    {
                        var schemes = (ComboBox)form.Controls.Find("cbSchemas", true).Single();
                        listed = schemes.Items.Cast<IColorScheme>().Select(s => s.Name).ToArray();
                        editorCount = form.Controls.Find("panelLeadConfigs", true).Single().Controls.Count;

                        // The rename dialog is modal: a timer answers it and, once it has closed, clicks OK.
                        var renameAnswered = false;
                        // A WinForms timer ticks on this thread's message loop, which keeps
                        // running while the modal dialogs are open.
                        var timer = new System.Windows.Forms.Timer { Interval = 100 };
                        timer.Tick += (s, e) =>
                        {
                            var rename = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Name == "RenameSchemeForm");
                            // renameAnswered makes each step run once: the first tick with the
                            // dialog open answers it, and a later tick with it closed finishes the
                            // edit.
                            if (rename != null && !renameAnswered)
                            {
                                renameAnswered = true;
                                rename.Controls.Find("tbName", true).Single().Text = newName;
                                ((Button)rename.Controls.Find("btnOK", true).Single()).PerformClick();
                            }
                            else if (rename == null && renameAnswered)
                            {
                                timer.Stop();
                                // The lead II editor gets a new trace colour before OK saves the scheme.
                                var leadII = form.Controls.Find("panelLeadConfigs", true).Single().Controls.Cast<Control>()
                                    .Single(c => c.GetType().Name == "LeadConfigControl" && (Lead_Type)c.GetType().GetProperty("LeadType").GetValue(c) == Lead_Type.LEAD_II);
                                // LeadConfigControl and its LeadType and WaveformColor properties
                                // are reached only by name through reflection.
                                leadII.GetType().GetProperty("WaveformColor").SetValue(leadII, leadColor);
                                ((Button)form.Controls.Find("buttonOK", true).Single()).PerformClick();
                            }
                        };
                        form.Shown += (s, e) =>
                        {
                            timer.Start();
                            // BeginInvoke queues the Rename click so that it runs after Shown
                            // returns, once the dialog's message loop is running.
                            form.BeginInvoke(new Action(() => ((Button)form.Controls.Find("buttonRename", true).Single()).PerformClick()));
                        };
                        form.ShowDialog();
                        timer.Dispose();
                        settingsChanged = form.SettingsChanged;
                    }
                }
                catch (Exception error)
                {
                    failure = error;
                }
            });
            // WinForms forms and modal dialogs need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // The 60 second limit stops a stuck dialog from hanging the test run.
            Assert.True(ui.Join(TimeSpan.FromSeconds(60)), "The editor did not close.");
            Assert.True(failure == null, failure?.ToString());

            try
            {
                Assert.Equal(configured, listed);
                Assert.True(editorCount > 0, "editors: " + editorCount);
                Assert.True(settingsChanged, "settings changed");
                ((ISettingsBag)colorSchemas).Reload();
                Assert.Contains(newName, colorSchemas.Select(s => s.Name));
                Assert.DoesNotContain(originalName, colorSchemas.Select(s => s.Name));
                Assert.Equal(leadColor.ToArgb(), colorSchemas.Single(s => s.Name == newName).GetColor(Lead_Type.LEAD_II).ToArgb());
            }
            finally
            {
                var renamed = colorSchemas.FirstOrDefault(s => s.Name == newName);
                // This is null if the rename never reached the settings, and then there is nothing
                // to undo.
                if (renamed != null)
                {
                    renamed.Name = originalName;
                    renamed.SetColor(Lead_Type.LEAD_II, originalLeadColor);
                    ((ISettingsBag)colorSchemas).Save();
                }
            }
        }

        [Fact]
        public void NewSchemeAfterARemovalTakesAnIdNoOtherSchemeHolds()
        {
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
            var colorSchemas = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.ColorSchemas;
            try
            {
                // The removal changes which ids are held before the new scheme is created; the
                // check then compares the new id with every remaining scheme's id.
                colorSchemas.Remove(colorSchemas.First());
                var created = colorSchemas.CreateNew("New " + Guid.NewGuid().ToString("N"));

                Assert.DoesNotContain(created.Id, colorSchemas.Select(s => s.Id));
            }
            finally
            {
                // Nothing was saved: the reload brings the removed scheme back.
                ((ISettingsBag)colorSchemas).Reload();
            }
        }
    }
}

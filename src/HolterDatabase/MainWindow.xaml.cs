/*
 * Ribbon window that swaps the view model shown in its content area between the patient list, the
 * exam list and a single exam card, and exports the selected exam as a printable PDF form. Every
 * tab switch first checks whether the current view model is dirty and runs AskForSave, which
 * saves, discards or cancels; cancelling unchecks the clicked tab. Save, Export and Import act on
 * whichever view model is active. The exam list's selection handler stores the chosen DataRow in
 * selectedRow, which the exam-card tab and the PDF export read later.
 */
using HolterDatabase.ViewModel;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;
using iTextSharp.text;
using iTextSharp.text.pdf;
using HolterDatabase.Model;

namespace HolterDatabase
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Also set as DataContext; the handlers read it back through DataContext to get and
        /// replace the active view model.
        /// </summary>
        private MainWindowViewModel mainViewModel;
        /// <summary>
        /// True only while OnAddHolterEntry checks the card tab, so OnPatientCardChecked does not
        /// load the selected exam over the new empty one.
        /// </summary>
        private bool createNewHolter;
        /// <summary>
        /// Row last picked in the exam list, or null when nothing, several rows or the new-item row
        /// is selected.
        /// </summary>
        private DataRow selectedRow;

        public MainWindow()
        {
            // DataContext is set before InitializeComponent, so XAML bindings find the view model
            // as soon as the elements are built.
            mainViewModel = new MainWindowViewModel();
            this.DataContext = mainViewModel;
            InitializeComponent();
        }

        /// <summary>
        /// Gère le click sur bouton de la ribbon/Nouvel Examen
        /// </summary>
        private void OnAddHolterEntry(object sender, RoutedEventArgs e)
        {
            ViewModel.ViewModel viewModel = (DataContext as MainWindowViewModel).ActiveViewModel;
            bool bValid = true;

            if (viewModel != null && viewModel.IsDirty)
            {
                bValid = AskForSave();
            }

            if (bValid)
            {
                // Checking the card tab raises OnPatientCardChecked; with this flag set that
                // handler does nothing, and the creation view model is assigned just after.
                createNewHolter = true;
                patientCardButton.IsChecked = true;
                (DataContext as MainWindowViewModel).ActiveViewModel = new HolterEntryViewModel(new HolterEntry()) { Mode = HolterEntryViewModelMode.Creation };
                // Reset so later clicks on the card tab load selectedRow again.
                createNewHolter = false;
            }
        }

        /// <summary>
        /// Gère le click sur l'onglet/Patients
        /// </summary>
        private void OnPatientListChecked(object sender, RoutedEventArgs e)
        {
            ViewModel.ViewModel viewModel = (DataContext as MainWindowViewModel).ActiveViewModel;
            bool bValid = true;

            if (viewModel != null && viewModel.IsDirty)
            {
                bValid = AskForSave();
            }

            // On Cancel the clicked tab is unchecked again, so the ribbon does not show a tab
            // whose page was never loaded. Otherwise a new view model over a new PatientSet
            // replaces the previous one.
            if (bValid)
            {
                (DataContext as MainWindowViewModel).ActiveViewModel = new PatientSetViewModel(new PatientSet());
            }
            else
            {
                (sender as RibbonRadioButton).IsChecked = false;
            }
        }

        /// <summary>
        /// Gère le click sur l'onglet/Examens :
        /// </summary>
        private void OnHolterListChecked(object sender, RoutedEventArgs e)
        {
            ViewModel.ViewModel viewModel = (DataContext as MainWindowViewModel).ActiveViewModel;
            bool bValid = true;

            if (viewModel != null && viewModel.IsDirty)
            {
                bValid = AskForSave();
            }

            if (bValid)
            {
                (DataContext as MainWindowViewModel).ActiveViewModel = new HolterSetViewModel(new HolterSet());
            }
            else
            {
                (sender as RibbonRadioButton).IsChecked = false;
            }
        }

        /// <summary>
        /// Gère le click sur l'onglet/Fiche Patient
        /// </summary>
        private void OnPatientCardChecked(object sender, RoutedEventArgs e)
        {
            // Skipped while OnAddHolterEntry checks this tab itself; otherwise opens the exam held
            // in selectedRow in modification mode.
            if (!createNewHolter)
            {
                ViewModel.ViewModel viewModel = (DataContext as MainWindowViewModel).ActiveViewModel;
                bool bValid = true;

                if (viewModel != null && viewModel.IsDirty)
                {
                    bValid = AskForSave();
                }

                if (bValid)
                {
                    (DataContext as MainWindowViewModel).ActiveViewModel = new HolterEntryViewModel(new HolterEntry(selectedRow)) { Mode = HolterEntryViewModelMode.Modification };
                }
                else
                {
                    (sender as RibbonRadioButton).IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Demande la sauvegarde. Renvoie true si l'application peut changer d'
        /// onglet
        /// </summary>
        private bool AskForSave()
        {
            bool bValid = true;
            MessageBoxResult result = MessageBox.Show("Il existes des modifications non sauvegardées sur la page courante. Souhaitez vous les sauvegarder maintenant ? Si vous choisissez de ne pas les sauvegarder, elle seront perdues.", "Sauvegarder les données ?", MessageBoxButton.YesNoCancel);

            // Yes saves through Save and allows the switch; No allows it and the unsaved edits go
            // with the replaced view model; Cancel returns false and the caller keeps the current
            // page.
            if (result == MessageBoxResult.Yes)
            {
                Save();
            }
            else if (result == MessageBoxResult.Cancel)
            {
                bValid = false;
            }

            return bValid;
        }

        /// <summary>
        /// Gère le click sur le bouton/Sauvegarder de la ribbon
        /// </summary>
        private void OnSave(object sender, RoutedEventArgs e)
        {
            Save();
        }

        private void Save()
        {
            // Table views commit their pending row changes through UpdateTable; the single exam
            // card saves through its own Save; any other view model is left alone.
            DataBaseSetViewModel dbVM = (DataContext as MainWindowViewModel).ActiveViewModel as DataBaseSetViewModel;
            if (dbVM != null)
            {
                dbVM.UpdateTable();
            }
            else
            {
                HolterEntryViewModel holterVM = (DataContext as MainWindowViewModel).ActiveViewModel as HolterEntryViewModel;
                if (holterVM != null)
                {
                    holterVM.Save();
                }
            }
        }

        /// <summary>
        /// Détecte si l'utilisateur appui sur Entrée lorsque le text 
        /// de recherche a le focus. Si tel est le cas, on recherche
        /// le text dans la dataGrid
        /// </summary>
        private void OnValidateSearch(object sender, KeyEventArgs e)
        {
            // Only Return starts a search; other keys are ignored here.
            if (e.Key == Key.Return)
            {
                FindText();
            }
        }

        /// <summary>
        /// Gère le click sur le bouton de recherche.
        /// </summary>
        private void OnSearch(object sender, RoutedEventArgs e)
        {
            FindText();
        }

        /// <summary>
        /// Recherche le texte entré par l'utilisateur dans 
        /// la DataGrid affichée
        /// </summary>
        private void FindText()
        {
            // Takes the first DataGrid found depth-first in the content area's visual tree; if no
            // grid is shown, nothing happens.
            DataGrid grid = content.SafeFindDescendant<DataGrid>();
            if (grid != null)
            {
                // Both sides are lower-cased, so case is ignored: "Ab" finds a LastName "xaby". An
                // empty search text matches the first row, since every string contains the empty
                // string.
                string toFind = searchText.Text.ToLower();

                foreach (var item in grid.Items)
                {
                    DataRowView row = item as DataRowView;
                    if (row != null)
                    {
                        // DBNull names count as empty strings, so rows without a name are still
                        // scanned without a cast error.
                        string firstName = (row.Row["FirstName"] is DBNull ? "" : (string)row.Row["FirstName"]).ToLower();
                        string lastName = (row.Row["LastName"] is DBNull ? "" : (string)row.Row["LastName"]).ToLower();

                        if (firstName.Contains(toFind) || lastName.Contains(toFind))
                        {
                            // Focuses, selects and scrolls to the first matching row, then stops;
                            // each search starts from the top, so the same row is found while the
                            // text is unchanged.
                            grid.Focus();
                            grid.SelectedItem = row;
                            grid.ScrollIntoView(row);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gère le click sur le bouton/exporter la base de donnée
        /// </summary>
        private void OnExport(object sender, RoutedEventArgs e)
        {
            // Export and Import apply only to the list views; on the exam card they do nothing.
            DataBaseSetViewModel databaseVM = (DataContext as MainWindowViewModel).ActiveViewModel as DataBaseSetViewModel;
            if (databaseVM != null)
            {
                databaseVM.Export();
            }
        }

        /// <summary>
        /// Gère le click sur le bouton/Importer la base de donnée
        /// </summary>
        private void OnImport(object sender, RoutedEventArgs e)
        {
            DataBaseSetViewModel databaseVM = (DataContext as MainWindowViewModel).ActiveViewModel as DataBaseSetViewModel;
            if (databaseVM != null)
            {
                databaseVM.Import();

                // After importing, the page is replaced by a new view model of the same kind over
                // a new set, so the grid is rebuilt instead of keeping the rows held before the
                // import.
                if (databaseVM is PatientSetViewModel)
                {
                    (DataContext as MainWindowViewModel).ActiveViewModel = new PatientSetViewModel(new PatientSet());
                }
                else
                {
                    (DataContext as MainWindowViewModel).ActiveViewModel = new HolterSetViewModel(new HolterSet());
                }
            }
        }

        /// <summary>
        /// Gère le changement dans la liste de sélection/Examens :
        /// </summary>
        private void OnHolterListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Enables the PDF and card buttons only when exactly one real row is selected; WPF's
            // new-item row has the placeholder string as its ToString and is excluded.
            if (e.AddedItems.Count == 1 &&
                e.AddedItems[0].ToString() != "{NewItemPlaceholder}")
            {
                exportPdfButton.IsEnabled = true;
                patientCardButton.IsEnabled = true;

                DataRowView rowView = e.AddedItems[0] as DataRowView;
                if (rowView != null)
                {
                    selectedRow = rowView.Row;
                }
            }
            else
            {
                // Deselection, multi-selection or the new-item row disable both buttons and clear
                // selectedRow.
                exportPdfButton.IsEnabled = false;
                patientCardButton.IsEnabled = false;
                selectedRow = null;
            }
        }

        private void OnExportPdfChecked(object sender, RoutedEventArgs e)
        {
            // Writes FichePatient.pdf relative to the process's current directory; FileMode.Create
            // overwrites an earlier copy, and with FileShare.None the constructor throws if
            // another program still has the file open.
            FileStream fs = new FileStream("FichePatient.pdf", FileMode.Create, FileAccess.Write, FileShare.None);
            // A4 page with margins in points: 36 left and right, 40 top, 0 bottom.
            Document doc = new Document(PageSize.A4, 36, 36, 40, 0);
            PdfWriter writer = PdfWriter.GetInstance(doc, fs);
            // The document must be opened after the writer is attached and before any Add call.
            doc.Open();

            #region Entête

            doc.Add(new Paragraph("CENTRE MEDICAL DU PARC") { Alignment = Element.ALIGN_CENTER });
            doc.Add(new Paragraph("1, Rue de l'Exemple") { Alignment = Element.ALIGN_CENTER });
            doc.Add(new Paragraph("00000 Ville - 01.00.00.00.00") { Alignment = Element.ALIGN_CENTER });
            doc.Add(new Paragraph("------------------------") { Alignment = Element.ALIGN_CENTER });
            doc.Add(new Paragraph("Centre d'Etude des Troubles du Rythme") { Alignment = Element.ALIGN_CENTER });
            doc.Add(new Paragraph("Implantation et Surveillance des pacemakers") { Alignment = Element.ALIGN_CENTER });
            doc.Add(new Paragraph("DR A. MARTIN - 01.00.00.00.01") { Alignment = Element.ALIGN_CENTER });

            Chunk h = new Chunk("EXAMEN HOLTER");
            // Underline 0.1 point thick, drawn 2 points below the baseline.
            h.SetUnderline(0.1f, -2f);
            Paragraph paragraph = new Paragraph(h) { Alignment = Element.ALIGN_CENTER };
            // Leading 30 sets this line's height, which pushes it down from the header above; the
            // name line below uses the same value.
            paragraph.Leading = 30;
            doc.Add(paragraph);

            Paragraph ph = new Paragraph("NOM : " + selectedRow["LastName"]) { Alignment = Element.ALIGN_LEFT };
            ph.Leading = 30;
            doc.Add(ph);

            doc.Add(new Paragraph("PRENOM : " + selectedRow["FirstName"]) { Alignment = Element.ALIGN_LEFT });
            // A missing birth date prints as the DateTime default, "1.1.1".
            DateTime birthDate = selectedRow["BirthDate"] is DBNull ?
                new DateTime() : (DateTime)selectedRow["BirthDate"];
            // Day and month are not zero-padded: 5 March 1960 prints as "5.3.1960".
            doc.Add(new Paragraph("DATE DE NAISSANCE : " + birthDate.Day + "." + birthDate.Month + "." + birthDate.Year) { Alignment = Element.ALIGN_LEFT });
            // Windows line breaks in the address become spaces so it prints as one paragraph line.
            doc.Add(new Paragraph("ADRESSE : " + (selectedRow["Adress"] is DBNull ?
                "" : (selectedRow["Adress"] as string).Replace("\r\n", " "))) { Alignment = Element.ALIGN_LEFT });
            doc.Add(new Paragraph("TELEPHONE : " + selectedRow["Phone"]) { Alignment = Element.ALIGN_LEFT });
            DateTime outDate = selectedRow["OutDate"] is DBNull ?
                new DateTime() : (DateTime)selectedRow["OutDate"];
            TimeSpan outTime = selectedRow["OutTime"] is DBNull ?
                new TimeSpan() : (TimeSpan)selectedRow["OutTime"];
            // Only minutes are padded: 9:05 prints as "9h05" and 14:30 as "14h30"; a missing date
            // and time print as "1.1.1 à 0h00".
            doc.Add(new Paragraph("DATE ET HEURE DE POSE : " +
                outDate.Day + "." + outDate.Month + "." + outDate.Year +
                " à " +
                outTime.Hours + "h" + (outTime.Minutes < 10 ? "0" : "") + outTime.Minutes)
            { Alignment = Element.ALIGN_LEFT });
            doc.Add(new Paragraph("INDICATION : " + selectedRow["Indication"]) { Alignment = Element.ALIGN_LEFT });
            doc.Add(new Paragraph("TRAITEMENT : " + selectedRow["Treatment"]) { Alignment = Element.ALIGN_LEFT });
            doc.Add(new Paragraph("CORRESPONDANT : " + selectedRow["Doctor"]) { Alignment = Element.ALIGN_LEFT });

            // Direct content draws at absolute page coordinates with the origin at the
            // bottom-left, outside the paragraph flow: a 1-point black rule from x 36 to x 550 at
            // height 440.
            PdfContentByte directContent = writer.DirectContent;
            directContent.SetLineWidth(1);
            directContent.SetGrayStroke(0);
            directContent.MoveTo(36, 440);
            directContent.LineTo(550, 440);
            directContent.Stroke();

            Paragraph p = new Paragraph("DESCRIPTIF DE VOTRE ACTIVITE") { Alignment = Element.ALIGN_CENTER };
            // Leading 70 leaves a large gap above this heading.
            p.Leading = 70;
            doc.Add(p);

            doc.Add(new Paragraph("PENDANT LES 24H") { Alignment = Element.ALIGN_CENTER });
            // Three columns sharing 480 points; LockedWidth makes TotalWidth the real width
            // instead of a share of the page. Cells fill left to right, so every three AddCell
            // calls form one row: headers, an example row, then blank cells for the patient to
            // fill in by hand.
            PdfPTable table = new PdfPTable(3);
            table.TotalWidth = 480f;
            table.LockedWidth = true;
            table.SpacingBefore = 30;
            table.AddCell(new PdfPCell(new Paragraph("HEURES")) { HorizontalAlignment = Element.ALIGN_CENTER });
            table.AddCell(new PdfPCell(new Paragraph("EFFORTS")) { HorizontalAlignment = Element.ALIGN_CENTER });
            table.AddCell(new PdfPCell(new Paragraph("DOULEURS OU SENSATIONS")) { HorizontalAlignment = Element.ALIGN_CENTER });
            table.AddCell("Exempe : 8h00");
            table.AddCell("Montée des escaliers");
            table.AddCell("Palpitations");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            table.AddCell(" ");
            doc.Add(table);

            // The run of spaces leaves room to write the return date and time by hand.
            Paragraph paragraphe = new Paragraph("APPAREIL A RAPPORTER IMPERATIVEMENT LE                         A  ") { Alignment = Element.ALIGN_LEFT };
            paragraphe.Leading = 40;
            doc.Add(paragraphe);

            #endregion

            // Close writes out the finished PDF; it must come before the file is opened below.
            doc.Close();

            // ouverture du pdf
            Process process = new Process();
            // UseShellExecute opens the file with the program the system associates with .pdf
            // files.
            process.StartInfo = new ProcessStartInfo()
            {
                UseShellExecute = true,
                FileName = "FichePatient.pdf"
            };
            process.Start();
        }

        private void OnRibbonMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Gives the ribbon keyboard focus on any mouse press on it.
            ribbon.Focus();
        }
    }
}

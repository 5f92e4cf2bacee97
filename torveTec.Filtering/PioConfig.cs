/*
 * Keeps the program's settings in PIO.cfg, a zip archive in the user's application data folder
 * whose single entry is an XML document with one element per setting, and enforces a 21-day
 * evaluation period. InitializeConfig must run first: it creates the archive on first run and
 * loads the properties through LoadConfig. For evaluation licences it also rejects a missing
 * archive when the registry key already exists, or a first-run date that does not match the file's
 * date. Afterwards SaveConfig writes all properties back as a fresh document and copies WindowPos
 * to the registry.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;
using torveTec.wdCtrl;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml;

namespace torveTec.Filtering {
  public class PioConfig {

    /// <summary>
    /// Finding this key under HKEY_CURRENT_USER while the archive is missing marks a reinstalled
    /// evaluation.
    /// </summary>
    private const string REG_KEY = @"Software\torveTec\PIO2";
    private const string CONFIG_FILE = "pio.config";
    private const string REINSTALLED_EVALUATION = "Reinstalled evaulation";
    private const string CONFIG_FAIL = "Config verification failed.";
    private const string UNREADABLE_CONFIG = "Unable to read Config file.";

    private MainForm mainForm;

    private string configPath;

    private string pioFolder;
    internal string PioFolder {
      get { return pioFolder; }
      set { pioFolder = value; }
    }

    private string dataFile;
    internal string DataFile {
      get { return dataFile; }
      set { dataFile = value; }
    }

    private bool startWithNone = true;
    internal bool StartWithNone {
      get { return startWithNone; }
      set { startWithNone = value; }
    }

    private bool moveImageFiles;
    internal bool MoveImageFiles {
      get { return moveImageFiles; }
      set { moveImageFiles = value; }
    }

    private bool tipsAtStartup = true;
    internal bool TipsAtStartup {
      get { return tipsAtStartup; }
      set { tipsAtStartup = value; }
    }

    private string windowPos;
    internal string WindowPos {
      get { return windowPos; }
      set { windowPos = value; }
    }

    private string poutMgr;
    internal string PoutMgr {
      get { return poutMgr; }
      set { poutMgr = value; }
    }

    private string poutFilter;
    internal string PoutFilter {
      get { return poutFilter; }
      set { poutFilter = value; }
    }

    private string rptColumnState;
    internal string RptColumnState {
      get { return rptColumnState; }
      set { rptColumnState = value; }
    }

    private int expiryDaysWarning;
    internal int ExpiryDaysWarning {
      get { return expiryDaysWarning; }
      set { expiryDaysWarning = value; }
    }

    private string firstRunDate;
    internal string FirstRunDate {
      get { return firstRunDate; }
      set { firstRunDate = value; }
    }

    private int daysLeft;
    /// <summary>
    /// Counts calendar days since FirstRunDate: a first run 5 days ago gives 16, and a first run
    /// today gives 21. If FirstRunDate is empty or unparseable, DateTime.MinValue is used and the
    /// result is far below zero.
    /// </summary>
    internal int DaysLeft { // returns number days left
      get {
        DateTime wasFirstRun;
        DateTime.TryParse(this.FirstRunDate, out wasFirstRun);
        TimeSpan t = DateTime.Now.Date - wasFirstRun.Date;

        daysLeft = 21 - t.Days;
        return daysLeft;
      }
    }

    /// <summary>
    /// When set, LoadConfig keeps the in-memory FirstRunDate instead of the file's.
    /// </summary>
    private bool firstRunRecorded;
    internal bool FirstRunRecorded {
      get { return firstRunRecorded; }
      set { firstRunRecorded = value; }
    }

    public PioConfig(MainForm mainForm) { 
      this.mainForm = mainForm;

      // GetPioFolderPath creates the folder if needed, so File.Create of the archive has a
      // directory to write into. Its local variable shadows the pioFolder field, which stays unset
      // here.
      configPath = String.Format(@"{0}\PIO.cfg", GetPioFolderPath());
    }

    private string GetPioFolderPath() {
      string pioFolder = String.Format(@"{0}\torveTec\PIO2",
                                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
      if (!Directory.Exists(pioFolder)) {
        Directory.CreateDirectory(pioFolder);
      }

      return pioFolder;
    }

    private XmlDocument CreateConfigDocument() {
      XmlDocument doc = new XmlDocument();
      doc.LoadXml("<PIO_Config/>");
      XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", null, null);
      XmlElement root = doc.DocumentElement;
      doc.InsertBefore(dec, root);

      XmlElement ele = doc.CreateElement("FirstRunDate");
      ele.InnerText = this.FirstRunDate;
      root.AppendChild(ele);

      return doc;
    }

    /// <summary>
    /// Returns the text of the first element with that name anywhere in the document, or dflt when
    /// none exists; an element that is present but empty gives an empty string, not dflt.
    /// </summary>
    private string ReadValue(XmlDocument doc, string key, string dflt) {
      XmlNodeList l = doc.GetElementsByTagName(key);
      if (l.Count > 0) {
        return l[0].InnerText;
      }

      return dflt;
    }

    private void AddValue(XmlDocument doc, string key, string val) {
      XmlNode docElem = doc.DocumentElement;
      XmlElement newElem = doc.CreateElement(key);
      newElem.InnerText = val;
      docElem.AppendChild(newElem);
    }

    /// <summary>
    /// Returns false after showing an error when an evaluation is reinstalled, the archive cannot
    /// be read, or verification fails.
    /// </summary>
    internal bool InitializeConfig() {
      if (!File.Exists(configPath)) {
        if (mainForm.Licence.IsEvaluation) { // trial version: test for reinstall
          if (RegistryKeyExists()) {
            mainForm.ShowErrorMessage(REINSTALLED_EVALUATION, true);
            return false;
          } // otherwise it's first time run
          // create reg key
          RegistryKey CU = Registry.CurrentUser;
          // Created only on this first evaluation run, so a later run that finds the key but no
          // archive fails above.
          CU.CreateSubKey(REG_KEY);
          this.FirstRunDate = DateTime.Now.ToString("s"); // we'll need it later
          this.FirstRunRecorded = true;
        }
          
        // create File
        XmlDocument doc = CreateConfigDocument();
        // Written before LoadConfig so the load always has an archive to open.
        this.WriteConfigFile(doc);
      }

      if (!LoadConfig()) {
        mainForm.ShowErrorMessage(UNREADABLE_CONFIG, true);
        return false;
      }

      if (mainForm.Licence.IsEvaluation) {
        if (!VerifyConfig()) {
          mainForm.ShowErrorMessage(CONFIG_FAIL, true);
          return false;
        }
      }

      // An empty PioFolder, as in an archive just created, also sets FirstRunRecorded, so later
      // LoadConfig calls keep the in-memory FirstRunDate.
      if (this.PioFolder == "") {
        this.FirstRunRecorded = true;
      }

      return true;
    }

    private bool LoadConfig() {
      bool qq = true;
      XmlDocument doc = new XmlDocument();
      
      // If the pio.config entry is missing, GetEntryStream returns null and the method returns
      // false after closing the archive.
      ZipFile z = new ZipFile(File.Open(configPath, FileMode.Open));
      Stream s = GetEntryStream(z, CONFIG_FILE);
      if (s == null) {
        qq = false;
      } else {
        doc.Load(s);
      }
      z.Close();

      // stop if failed
      if (!qq) return false;

      this.PioFolder = this.ReadValue(doc, "PioFolder", "");
      this.DataFile = this.ReadValue(doc, "DataFile", "");
      // Only the exact text True reads as true, so true or TRUE gives false; a missing element
      // gives true for all three.
      this.StartWithNone = this.ReadValue(doc, "StartWithNone", "True").Equals("True") ? true : false;
      this.MoveImageFiles = this.ReadValue(doc, "MoveImageFiles", "True").Equals("True") ? true : false;
      this.TipsAtStartup = this.ReadValue(doc, "TipsAtStartup", "True").Equals("True") ? true : false;
      this.PoutMgr = this.ReadValue(doc, "PoutMgr", "-1,false");
      this.PoutFilter = this.ReadValue(doc, "PoutFilter", "-1,false");
      this.WindowPos = this.ReadValue(doc, "WindowPos", "");
      this.RptColumnState = this.ReadValue(doc, "RptColumnState", "");
      if (!this.FirstRunRecorded) {
        this.FirstRunDate = this.ReadValue(doc, "FirstRunDate", "");
      }
       
      int warnPeriod = 0;
      // A missing element gives 14; unparseable text gives 0, because TryParse zeroes warnPeriod
      // on failure.
      int.TryParse(this.ReadValue(doc, "ExpiryDaysWarning", "14"), out warnPeriod);
      this.ExpiryDaysWarning = warnPeriod;

      return true;
    }

    internal void SaveConfig() {
      WriteConfigDocument();
      SaveWindowPosToRegistry();
    }

    internal void WriteConfigDocument() {
      XmlDocument doc = CreateConfigDocument();

      AddValue(doc, "PioFolder", this.PioFolder);
      AddValue(doc, "DataFile", this.DataFile);
      AddValue(doc, "StartWithNone", this.StartWithNone ? "True" : "False");
      AddValue(doc, "MoveImageFiles", this.MoveImageFiles ? "True" : "False");
      AddValue(doc, "TipsAtStartup", this.TipsAtStartup ? "True" : "False");
      AddValue(doc, "PoutMgr", this.PoutMgr);
      AddValue(doc, "PoutFilter", this.PoutFilter);
      AddValue(doc, "WindowPos", this.WindowPos);
      AddValue(doc, "RptColumnState", this.RptColumnState);
      AddValue(doc, "ExpiryDaysWarning", this.ExpiryDaysWarning.ToString());
      AddValue(doc, "FirstRunDate", this.FirstRunDate);

      this.WriteConfigFile(doc);
    }

    private void SaveWindowPosToRegistry() {
      RegistryKey CU = Registry.CurrentUser;
      // Writes only when the key already exists, and in this class only a first evaluation run
      // creates it.
      RegistryKey r = CU.OpenSubKey(REG_KEY, true);
      if (r != null) {
        r.SetValue("WindowPos", this.WindowPos);
      }
    }

    private Stream GetEntryStream(ZipFile z, string entryName) {
      // Matches the name with exact case; when it is not found, this shows a message box and
      // returns null, which LoadConfig treats as failure.
      int i = z.FindEntry(entryName, false);
      if (i == -1) {
        wdMsgBox.ShowIt("Unable to read config file", "Error", wdMsgBoxButtons.OK, wdMsgBoxImage.Error);
        return null;
      }

      return z.GetInputStream(i);
    }

    private void WriteConfigFile(XmlDocument doc) {
      // A rewrite keeps the file's date, which VerifyConfig compares with FirstRunDate: Mono has no
      // creation time and reads the earlier of the file's change and last write times.
      DateTime created = File.Exists(configPath) ? File.GetCreationTime(configPath) : DateTime.Now;
      // The creation time above must be read before File.Create truncates and recreates the file.
      ZipOutputStream z = new ZipOutputStream(File.Create(configPath));
      z.SetLevel(9); // maximum compression
      ZipEntry entry = new ZipEntry(CONFIG_FILE);
      z.PutNextEntry(entry);
      doc.Save(z);
      // jump though hoops to do this so that close works
      z.Finish();
      z.Close(); 
      // Done after Close, since writing the archive updates the last write time.
      File.SetLastWriteTime(configPath, created);
    }

    private bool RegistryKeyExists() {
      RegistryKey CU = Registry.CurrentUser;
      RegistryKey r = CU.OpenSubKey(REG_KEY);
      if (r == null) {
        return false;
      }

      return true;
    }

    private bool VerifyConfig() {
      if (this.FirstRunDate == "") return false;

      DateTime firstRun = DateTime.Parse(this.FirstRunDate, CultureInfo.CurrentCulture);
      DateTime fileCreated = File.GetCreationTime(configPath);
      // Compares calendar days only, so any time on the recorded day passes, but a file dated one
      // day off fails.
      if (!fileCreated.Date.Equals(firstRun.Date)) {
        return false;
      }

      return true;
    }
  } // PioConfig
}

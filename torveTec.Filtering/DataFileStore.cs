using System;
using System.Data;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using torveTec.wdCtrl;

namespace torveTec.Filtering {

  internal class DataFileStore {

    private const string D_KEY = "a";
    
    private MainForm owner;
    internal MainForm Owner {
      get { return owner; }
    }

    private ZipFile archive;
    private ZipFile Archive {
      get { return archive; }
      set { archive = value; }
    }

    private string password = "";
    internal string Password {
      get { return password; }
      set { password = value; }
    }

    private string passwordHash = "";
    internal string PasswordHash {
      get { return passwordHash; }
      set { passwordHash = value; }
    }

    private bool isPasswordProtected = false;
    internal bool IsPasswordProtected {
      get { return isPasswordProtected; }
      set { isPasswordProtected = value; }
    }

    internal DataFileStore(MainForm owner) {
      this.owner = owner;
    }

    internal bool LoadDataFile() {
      if (!OpenDataArchive()) return false;
      bool read = true;

      try {
        Stream s = OpenDataEntry(this.DataEntryName());
        if (s == null) {
          read = false;
        } else {
          this.Owner.Data.ReadXml(s, XmlReadMode.IgnoreSchema);
        }
      } catch {
        wdMsgBox.ShowIt("Error reading datafile", "Error", wdMsgBoxButtons.OK, wdMsgBoxImage.Error);
        read = false;
      } finally {
        this.CloseDataArchive();
      }
      return read;
    }

    internal void SaveDataFile() {
      // built in memory first, so a failed write neither truncates the previous data file nor holds it open
      MemoryStream file = new MemoryStream();
      ZipOutputStream z = new ZipOutputStream(file);
      z.SetLevel(9); // maximum compression

      // put data (type dataset), enciphered with the password when there is one
      ZipEntry entry = new ZipEntry(DataEntryName());
      z.Password = this.Password;
      if (this.Password != "") entry.AESKeySize = 256;
      z.PutNextEntry(entry);
      this.Owner.Data.WriteXml(z, XmlWriteMode.WriteSchema);
      
      // put key (type string), in the clear: CheckArchivePassword reads it before the password is known
      entry = new ZipEntry(KeyEntryName);
      z.Password = null;
      z.PutNextEntry(entry);
      using (StreamWriter sw = new StreamWriter(z)) {
        string key = this.IsPasswordProtected ? this.HashPassword(this.Password) : this.PasswordHash;

        sw.Write(key);
      }
      this.IsPasswordProtected = false;
      
      // jump though hoops to do this so that close works
      z.Finish();
      z.Close();      
      File.WriteAllBytes(this.Owner.PIOSettings.DataFile, file.ToArray());
    }

    internal bool OpenDataArchive() {
      try {
        this.Archive = new ZipFile(File.Open(Owner.PIOSettings.DataFile, FileMode.Open));
        this.Archive.Password = this.Password; // deciphers the data entry; one saved in the clear reads as it is
      } catch {
        string msg = String.Format("{0}\nis not a valid datafile or may be corrupt",
                                    Path.GetFileName(Owner.PIOSettings.DataFile));
        wdMsgBox.ShowIt(msg, "Error", wdMsgBoxButtons.OK, wdMsgBoxImage.Error);
        return false;
      }
	  
      return true;
    }

    internal void CloseDataArchive() {
      this.Archive.Close();
    }

    internal Stream OpenDataEntry(string entryName) {
      int i = this.Archive.FindEntry(entryName, false);
      if (i == -1) {
        wdMsgBox.ShowIt("Unable to read datafile", "Error", wdMsgBoxButtons.OK, wdMsgBoxImage.Error);
        return null;
      }

      return this.Archive.GetInputStream(i);
    }

    private string DataEntryName() {
      return "dataFile.pio";
    }

    internal string HashPassword(string passwd) {
      UTF8Encoding enc = new UTF8Encoding();
      SHA1 hasher = new SHA1CryptoServiceProvider();

      byte[] t = enc.GetBytes(passwd);
      string u = Convert.ToBase64String(t);
      byte[] v = enc.GetBytes(u);
      
      byte[] w = hasher.ComputeHash(v);
	  
      return enc.GetString(w);
    }

    internal bool CheckArchivePassword(string fileName) {
      ZipFile z;
      try {
        z = new ZipFile(File.Open(fileName, FileMode.Open));
      } catch {
        return true; // not a zip: LoadDataFile reports it as not a valid datafile
      }
      string current = this.PasswordHash;

      // look for entry in zip      
      ZipEntry entry = z.GetEntry(KeyEntryName);
      if (entry == null) {
        // no file then not crypted
        this.Password = "";
        this.PasswordHash = "";
        z.Close();
        return true;
      }

      // read it
      using (StreamReader r = new StreamReader(z.GetInputStream(entry))) {
        this.PasswordHash = r.ReadToEnd();
      }
      
      // check the pwd otherwise query user; a file saved without a password holds "" or the hash of ""
      if (this.PasswordHash == "" || this.PasswordHash == HashPassword(string.Empty)) {
        this.Password = "";
        z.Close(); // release the file handle
        return true;
      }
      
      {
        PasswordPrompt pwd = new PasswordPrompt(this, fileName);
        if (pwd.ShowDialog() == DialogResult.Cancel) {
          this.PasswordHash = current; // the file that stays open keeps its own password
          z.Close(); // release the file handle
          return false;
        }
        this.Password = pwd.Password;
        z.Close(); // release the file handle
        return true;
      }
    }

    private string KeyEntryName {
      get { return D_KEY; }
    }

    internal void PromptNewPassword() {
      PasswordSetForm pwd = new PasswordSetForm(this);
      if (pwd.ShowDialog() == DialogResult.OK) {
        this.Password = pwd.NewPassword;
        this.PasswordHash = this.HashPassword(this.Password);
        this.IsPasswordProtected = true;
      }
    }
  }
}

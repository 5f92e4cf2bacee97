using System.IO;
using System.Windows.Forms;

namespace torveTec.Filtering
{
	/// <summary>
	/// File > Import DataFile: reads a chosen data file into MainForm.Data and, once the result
	/// has been saved under a new name, brings the chosen file's images into the new image folder.
	/// </summary>
	internal class ImportTask
	{
		private MainForm m_owner;
		private string m_fileName;

		internal ImportTask(MainForm owner)
		{
			m_owner = owner;
		}

		/// <summary>False when the user cancels or the file cannot be read.</summary>
		internal bool Start()
		{
			OpenFileDialog browse = new OpenFileDialog();
			browse.InitialDirectory = m_owner.PIOSettings.PioFolder;
			browse.Filter = m_owner.FileFilter;
			if (browse.ShowDialog() != DialogResult.OK)
			{
				return false;
			}
			m_fileName = browse.FileName;
			if (!m_owner.Workspace.CheckArchivePassword(m_fileName))
			{
				return false;
			}
			// The store reads PIOSettings.DataFile; the open file's name is put back afterwards.
			string current = m_owner.PIOSettings.DataFile;
			m_owner.PIOSettings.DataFile = m_fileName;
			bool read = m_owner.Workspace.LoadDataFile();
			m_owner.PIOSettings.DataFile = current;
			return read;
		}

		/// <summary>Copies or moves, per the Options setting, the images of the imported file.</summary>
		internal void Complete()
		{
			string source = Path.Combine(Path.GetDirectoryName(m_fileName), Path.GetFileNameWithoutExtension(m_fileName));
			if (!Directory.Exists(source))
			{
				return;
			}
			Directory.CreateDirectory(m_owner.ImageFolder);
			foreach (string file in Directory.GetFiles(source))
			{
				string target = Path.Combine(m_owner.ImageFolder, Path.GetFileName(file));
				if (m_owner.PIOSettings.MoveImageFiles)
				{
					File.Move(file, target);
				}
				else
				{
					File.Copy(file, target, true);
				}
			}
		}
	}
}

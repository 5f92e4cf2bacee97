using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace torveTec.Filtering
{
	/// <summary>
	/// Reads PIO.Licence when constructed. A copy is registered only when the licence's key is the
	/// vendor's signature over the registrant's name and the encoded product id of this machine;
	/// anything else is an evaluation copy, which expires when the trial days run out.
	/// </summary>
	internal class LicenceChecker
	{
		// The vendor's public key: it checks a key, but no key can be made from it.
		const string VendorKey = "<RSAKeyValue><Modulus>qwNmhnZktLI+lE39sNk/e77DvTGCEocmJoalqGTuv/2IUOZjE2gOnvuckguB9mA6n//IhTTuWD+uAMHEvDe3xvmQ/X27Nw1nwta7Reb1chaV3eU5D3BPf77RDHwYd59G8DmWfsuvtifwp9wFSaFMdp0IKPAIhZZsF6NjsdgtaNEoUNVzA8F7iMmoi/rZTRx94jOYRiZmRP10M8gx56pYJEOLU4Bw4yRM2/Aayu/JuIIsfPVH63h91BBo0+8vcwtXos6cf7CT14fhoYq64PLN8TurU97MboDdWP7QXyl9k4isHMUw1QyyhQk9tlHgD99CYYFBIKHzrss8KP7w/xlvkw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
		const string WindowsKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion";
		MainForm _owner;
		string _name;
		bool _evaluation;
		bool _reminderShown;

		internal LicenceChecker(MainForm owner)
		{
			_owner = owner;
			XmlDocument licence = new XmlDocument();
			licence.Load(owner.LicenceFile);
			_name = licence.DocumentElement["name"].InnerText;
			XmlElement key = licence.DocumentElement["key"];
			_evaluation = key == null || !Verify(key.InnerText);
		}

		internal bool IsEvaluation
		{
			get { return _evaluation; }
		}
		internal bool IsExpired
		{
			get { return _evaluation && _owner.PIOSettings.DaysLeft <= 0; }
		}
		internal string Owner
		{
			get { return _name; }
		}
		internal bool ReminderShown
		{
			get { return _reminderShown; }
			set { _reminderShown = value; }
		}

		/// <summary>
		/// Shows the evaluation reminder once. The program runs either way: an expired copy opens,
		/// and SaveFileX keeps it from saving.
		/// </summary>
		internal bool Startup()
		{
			if (_evaluation && !_reminderShown)
			{
				new ReminderForm(_owner).ShowDialog();
			}
			return true;
		}
		internal string GetUserDetail(string key)
		{
			return (string)Registry.GetValue(WindowsKey, key, "");
		}
		internal string EncodeId(string pid)
		{
			byte[] hash = new SHA1CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(pid));
			return BitConverter.ToString(hash).Replace("-", "");
		}
		bool Verify(string key)
		{
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			rsa.FromXmlString(VendorKey);
			byte[] signed = Encoding.UTF8.GetBytes(_name + "|" + EncodeId(GetUserDetail("ProductID")));
			try
			{
				return rsa.VerifyData(signed, "SHA256", Convert.FromBase64String(key));
			}
			catch (Exception)
			{
				// A key that is not a signature at all, empty or not even base 64.
				return false;
			}
		}
	}
}

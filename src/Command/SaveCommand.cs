/*
 * Asks the user for a target file and writes the sitemap held in a Storage there, either as plain
 * XML through SitemapGenerator or gzipped through a modal CompressForm. The file filter is chosen
 * on each call from storage.EnableGzip. A parameter that is not a Storage makes Start do nothing.
 */
using System.IO;
using System.Windows.Forms;

using Dordetro.SitemapGen.Data;

namespace Dordetro.SitemapGen.Command
{
	/// <summary>
	/// Summary description for SaveCommand.
	/// </summary>
	public class SaveCommand : ICommand
	{
        private SaveFileDialog _saveFileDialog = new SaveFileDialog();

		public SaveCommand()
		{
            _saveFileDialog.Filter = "XML files (*.xml)|*.xml";
            _saveFileDialog.FilterIndex = 2 ;
            _saveFileDialog.RestoreDirectory = true ;
		}

		#region ICommand Members

		public object Start(Constants.Command command, object parameter)
		{
			Storage storage = parameter as Storage;
			if (storage != null)
			{
                if (storage.EnableGzip)
                    _saveFileDialog.Filter = "Gzip files (*.gz)|*.gz";
                else
                    _saveFileDialog.Filter = "XML files (*.xml)|*.xml";

				if(_saveFileDialog.ShowDialog() == DialogResult.OK )
				{
					Stream fileStream = null;

					// OpenFile creates or truncates the chosen file; the stream is closed at once
					// so that the generator or the compressor can open the same path itself.
					if((fileStream = _saveFileDialog.OpenFile()) != null)
					{
						fileStream.Close();

                        if (storage.EnableGzip)
                        {
                            CompressForm form = new CompressForm(storage, _saveFileDialog.FileName);
                            form.ShowDialog();
                        }
                        else
                        {
                            SitemapGenerator gen = new SitemapGenerator(_saveFileDialog.FileName, storage);
                            gen.Save();                            
                        }
					}
				}
			}
			return null;
		}

		public object Stop()
		{
			return null;
		}

		#endregion
	}
}

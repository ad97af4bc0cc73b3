// Stand-in for AxSHDocVw.AxWebBrowser, Internet Explorer's ActiveX browser control: a renderer
// that this machine lacks. It renders nothing; it keeps the url it was sent to and shows it as
// its text.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : Label, ISupportInitialize
	{
		private ContainerControl containingControl;
		private AxHost.State ocxState;

		public ContainerControl ContainingControl
		{
			get { return containingControl; }
			set { containingControl = value; }
		}

		public AxHost.State OcxState
		{
			get { return ocxState; }
			set { ocxState = value; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public void Navigate(string url, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
		{
			this.Text = url;
		}
	}
}

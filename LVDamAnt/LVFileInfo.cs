/*
 * Declares LVFileInfo, a class whose constructor and virtual Dispose are both empty.
 */
using System.Xml.XPath;
using System.Xml.Xsl;

using RaltaLia.Acq;

using RaltaLia.Windows;
using RaltaLia.Windows.Forms;
using RaltaLia.Localization;

using RaltaLia.LVDamAnt.Acq.Data;

namespace RaltaLia.LVDamAnt
{
    #region UserCode

    public class LVFileInfo
    {
        public LVFileInfo()
        {

        }

        /// <summary>
        /// Virtual and empty here, so subclasses can override it.
        /// </summary>
        public virtual void Dispose()
        {
            
        }

       
    }

    #endregion
}

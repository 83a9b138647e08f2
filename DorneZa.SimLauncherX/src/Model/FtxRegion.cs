/*
 * Keeps the selected FTX region for binding and applies it by running FTXCentral.exe from the
 * simulator folder with matching command-line arguments. Setting Region also picks the matching
 * thumbnail path and raises change notifications for both properties. Set first asks for the
 * current profile over the MVVM Light messenger. The profile decides whether the program starts
 * locally or a run command is sent to a server. For the global region, its hybrid flag is first
 * written into the last applied config file.
 */
using System;
using System.Linq;
using System.IO;
using System.Xml.Linq;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

using NLog;

using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;

using DorneZa.Utilities;


namespace DorneZa.SimLauncherX.Model
{
    public class FtxRegion : ObservableObject
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #region Properties
        #region Region
        public const String RegionPropertyName = "Region";
        /// <summary>
        /// Thumbnail stays empty until Region is first set, since only the Region setter derives
        /// it.
        /// </summary>
        private FtxRegionValues region;
        public FtxRegionValues Region
        {
            get
            {
                return region;
            }

            set
            {
                // There is no equality check here, unlike Thumbnail: every assignment raises both
                // change pairs, even for the same value.
                RaisePropertyChanging(RegionPropertyName);
                RaisePropertyChanging(ThumbnailPropertyName);
                region = value;

                switch (region)
                {
                    case FtxRegionValues.None:
                        // The backing field is written directly; the Thumbnail change events are
                        // raised together with the Region ones.
                        thumbnail = "/Resources/Images/Large/off.png";
                        break;
                    case FtxRegionValues.DoNotChange:
                        thumbnail = "/Resources/Images/Large/donotchange.png";
                        break;
                    case FtxRegionValues.Europe:
                        thumbnail = "/Resources/Images/Large/eu.png";
                        break;
                    case FtxRegionValues.Global:
                        thumbnail = "/Resources/Images/Large/globe.png";
                        break;
                    case FtxRegionValues.NorthAmerica:
                        thumbnail = "/Resources/Images/Large/na.png";
                        break;
                    case FtxRegionValues.Oceania:
                        thumbnail = "/Resources/Images/Large/oceania.png";
                        break;
                    // Any value without a listed image clears the thumbnail.
                    default:
                        thumbnail = String.Empty;
                        break;
                }

                RaisePropertyChanged( RegionPropertyName);
                RaisePropertyChanged( ThumbnailPropertyName);
            }
        }
        #endregion
        #region Thumbnail
        public const String ThumbnailPropertyName = "Thumbnail";
        private String thumbnail = String.Empty;
        /// <summary>
        /// A thumbnail set here is overwritten by the next Region assignment.
        /// </summary>
        public String Thumbnail
        {
            get
            {
                return thumbnail;
            }

            set
            {
                if (thumbnail == value)
                {
                    return;
                }

                RaisePropertyChanging(ThumbnailPropertyName);

                thumbnail = value;

                RaisePropertyChanged( ThumbnailPropertyName);
            }
        }
        #endregion
        #endregion

        #region Methods
        public void Set(Simulator sim, String simPath)
        {
            Profile profile = null;
            // MVVM Light's Messenger delivers synchronously, so the callback has set profile by
            // the time Send returns; if no recipient answers, profile stays null and nothing is
            // run or reported.
            Messenger.Default.Send<RequestCurrentProfileMessage>(new RequestCurrentProfileMessage(this, p => profile = p));

            if (profile == null)
            {
                return;
            }

            // The path is built under simPath without checking that it exists; a local start of a
            // missing program fails inside Run and is reported there.
            String currentFile = Path.Combine(simPath, "ORBX\\Scripts\\FTXCentral\\FTXCentral.exe");
            switch (region)
            {
                case FtxRegionValues.None:
                    Run(profile, currentFile, "/nogui /default");
                    break;
                case FtxRegionValues.Europe:
                    Run(profile, currentFile, "/nogui /apply:europe");
                    break;
                case FtxRegionValues.Global:
                    String cFGFile = Path.Combine(Path.Combine(simPath, "ORBX\\Scripts\\FTXCentral\\Regions"), "LastAppliedConfig.ftx");
                    if (File.Exists(cFGFile))
                    {
                        try
                        {
                            System.Xml.Linq.XDocument doc;
                            using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(cFGFile, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null }))
                            {
                                doc = System.Xml.Linq.XDocument.Load(xmlReader);
                            }
                            // Single throws unless exactly one FTXGHybrid element exists; that
                            // error lands in the catch below.
                            doc.Descendants("FTXGHybrid").Single().Value = profile.HybridMode ? "true" : "false";
                            doc.Save(cFGFile);
                        }
                        catch (Exception ex)
                        {
                            logger.Trace(String.Format("Unable to set FTX Global hybrid mode to {0}: ", profile.HybridMode ? "true" : "false"), ex);
                            AlertDialog.Alert(String.Format("Unable to set FTX Global hybrid mode to {0}", profile.HybridMode ? "true" : "false"));
                        }
                    }
                    else
                    {
                        logger.Trace("Cannot find {0}",cFGFile);
                        AlertDialog.Alert(String.Format("Cannot find {0}",cFGFile));
                    }

                    // Runs whether or not the config update succeeded or the file was found.
                    Run(profile, currentFile, "/nogui /apply:global_base");
                    break;
                case FtxRegionValues.NorthAmerica:
                    Run(profile, currentFile, "/nogui /apply:northamerica");
                    break;
                case FtxRegionValues.Oceania:
                    Run(profile, currentFile, "/nogui /apply:australia");
                    break;
                // DoNotChange and any unlisted value run nothing, yet the trace and notification
                // below still report the region as set.
                default:
                    break;
            }
            logger.Trace("FTX region set to {0}.", region.ToDescription());

            Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this ,"SimLauncherX", String.Format("FTX region set to {0}.", region.ToDescription()), 3));
        }

        /// <summary>
        /// Returns at once for a blank program path. Errors from sending or starting are logged and
        /// shown as a notification, never thrown.
        /// </summary>
        private void Run(Profile profile, String program, String arguments = "")
        {
            if (String.IsNullOrWhiteSpace(program))
            {
                return;
            }
            try
            {
                if (profile.IsRemote)
                {
                    // For program P and arguments "/nogui /default" this sends "run," then P as
                    // converted by ToUnc, a space and the arguments; with no arguments no trailing
                    // space is added.
                    String cmd = String.Format("{0}{1}"
                        , program.ToUnc()
                        , String.IsNullOrWhiteSpace(arguments) ? String.Empty : String.Format(" {0}", arguments));

                    Messenger.Default.Send<SendStringToServerMessage>(new SendStringToServerMessage(this, String.Format("run,{0}", cmd)));
                }
                else
                {
                    logger.Trace("Starting local program {0} with arguments {1}", program, arguments);
                    // The working directory is the program's own folder and the shell is not used,
                    // so program must be the path of an executable.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(program, arguments)
                    {
                        WorkingDirectory = Path.GetDirectoryName(program),
                        UseShellExecute = false
                    });
                }
            }
            catch (Exception ex)
            {
                logger.Trace(String.Format("Unable to run {0}", program), ex);
                Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", String.Format("Unable to run {0}", program), 5));
            }
        }

        public override string ToString()
        {
            return region.ToDescription();
        }
        #endregion
    }
}

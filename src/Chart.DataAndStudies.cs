/*
 * Manages one chart control's saved per-item templates, its data and study managers, and the
 * rebinding of chart data when historical or intraday updates arrive. Data callbacks such as
 * OnDataUpdate and OnDataTimeOut may run off the GUI thread, so they only set flags under a
 * TimedLock on m_StudiesManager. HandleGuiTimer reads those flags on each tick: SetSafeErrorData
 * shows any timeout, and RebindChartData moves itself onto the GUI thread, checks the flags, binds
 * the data, resets the view and clears them. Study selection is stored as an area index, a formula
 * name and an ordinal, so the chart's selection marker can be restored after the formula string is
 * rebuilt. Skin changes restyle the control, its toolbars and the chart.
 */
using Aoc.CoreClient;
using Aoc.Core;
using Easychart.Finance;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml;
using Solvelin.Ace;
using Solvelin.Ace.SqlDb;
using Solvelin.Ace.Util;
using Aoc;

namespace Solvelin.Ace.UI
{
    public partial class Chart : AceRTControlBase, IAocHistUpdatee
    {
        #region setChart from  ace
        #region Autosave
        /// <summary>
        /// Builds the template name from the main item's caption, made file-name-valid and placed
        /// under m_ChartAutoSaveDir with a ".template" extension; for caption "ABC" the result is
        /// Path.Combine(m_ChartAutoSaveDir, "ABC.template"). An empty caption gives an empty
        /// string, which callers take to mean that no template applies.
        /// </summary>
        private string GetAutoSaveFname()
        {
            string capFname = GetMainItemCaption(); // Caption may contains illegal characters ?
            if (String.IsNullOrEmpty(capFname))
                return String.Empty;
            capFname = AceFile.GetValidFileName(capFname);
            capFname = System.IO.Path.Combine(m_ChartAutoSaveDir, capFname + ".template");
            return capFname;
        }
        /// <summary>
        /// Used to enable or disable the template load and delete menu items after each save, load
        /// or delete.
        /// </summary>
        private bool IsAutoSaveFile()
        {
            return (GetAutoSaveFullFname() != null);
        }
        /// <summary>
        /// Resolves the relative name to a full path inside the user's "Templates" area through
        /// AceFile.GetFile; an empty relative name is returned as is, without a lookup.
        /// </summary>
        private string GetAutoSaveFullFname()
        {
            string fnameRelative = GetAutoSaveFname();
            if (!String.IsNullOrEmpty(fnameRelative))
                return AceFile.Instance.GetFile(null, "Templates", fnameRelative);
            return fnameRelative;
        }
        /// <summary>
        /// Returns false when there is no template name, when the user declines the prompt, or when
        /// the file cannot be deleted. A failed deletion also shows a message.
        /// </summary>
        private bool DelAutoSaveFile()
        {
            string fnameRelative = GetAutoSaveFname();
            if (String.IsNullOrEmpty(fnameRelative))
                return false;

            string str = Locale.GetString("האם למחוק את התבנית לנייר?");
            AceMessageBoxResult ret = AceMessageBox.Show(AceMessageBoxButtons.YesNo, AceMessageBoxResult.Yes, Locale.GetString("שמירת כלי ציור לנייר"), str);
            if (ret != AceMessageBoxResult.Yes)
                return false;

            bool isOk = AceFile.Instance.TryDelUserFile(null, "Templates", fnameRelative);
            if (!isOk)
            {
                str = Locale.GetString("לא ניתן למחוק תבנית גרף לנייר?");
                AceMessageBox.Show(AceMessageBoxButtons.OK, AceMessageBoxResult.Yes, Locale.GetString("מחיקת תבנית גרף"), str);
            }

            // Once the user has confirmed, the drawing objects are cleared and the chart redrawn
            // even if the file deletion failed.
            m_Manager.Objects.Clear();
            m_Chart.NeedRedraw();
            OnPropertyChanged();
            // Recomputed after the delete so the menu items match whether a template file still
            // resolves.
            m_TemplateAutoLoadToolStrip.Enabled = m_TemplateAutoDelToolStrip.Enabled = IsAutoSaveFile();

            return isOk;
        }

        /// <summary>
        /// Saves the whole control as the main item's template. If a template already resolves, the
        /// user must confirm the overwrite, and a refusal leaves the file untouched.
        /// </summary>
        private void TemptaleAutoSave()
        {
            if (IsAutoSaveFile())
            {
                string msg = Locale.GetString("האם לדרוס את התבנית הקיימת לנייר?");
                AceMessageBoxResult msgRes = AceMessageBox.Show(AceMessageBoxButtons.YesNo, AceMessageBoxResult.Yes, Locale.GetString("שמירת כלי ציור לנייר"), msg);
                if (msgRes != AceMessageBoxResult.Yes)
                    return;
            }
            string fnameRelative = GetAutoSaveFname();
            if (String.IsNullOrEmpty(fnameRelative))
                return;
            // The relative file name contains m_ChartAutoSaveDir, so that subfolder must exist
            // under Templates before SaveAsTemplate writes into it.
            Aoc.AceFile.Instance.CreateUserFolder (null, System.IO.Path.Combine("Templates", m_ChartAutoSaveDir));

            AceControlsManager.Instance.SaveAsTemplate(this, fnameRelative, true);
            m_TemplateAutoDelToolStrip.Enabled = m_TemplateAutoLoadToolStrip.Enabled = IsAutoSaveFile();
        }
        /// <summary>
        /// Loads only the drawing objects from the current main item's template, not the rest of
        /// the template.
        /// </summary>
        private void LoadChartObjects()
        {
            LoadChartObjects(GetAutoSaveFname());
        }
        /// <summary>
        /// Reads the template XML, takes the CDATA inside its ObjectsXmlElementsString element and
        /// parses that as a second XML document of drawing objects. A missing file or element
        /// leaves the chart unchanged, empty content clears every drawing object, and malformed
        /// content shows a message without updating the menu items.
        /// </summary>
        private void LoadChartObjects(string fname)
        {
            if (String.IsNullOrEmpty(fname))
                return;
            string tagElemStr = null;
            XmlDocument xmsAuto = new XmlDocument();
            if (!Aoc.AceFile.Instance.TryReadUserXmlFile("", xmsAuto, "Templates", fname))
                return;
            // The "//" XPath searches the whole document, so the element may be nested at any
            // depth and the first match is used.
            XmlNode xAuto = xmsAuto.DocumentElement.SelectSingleNode("//ObjectsXmlElementsString");
            if (xAuto == null)
                return;
            // Only a CDATA first child is read; any other child leaves tagElemStr null, which
            // takes the same path as empty content and clears the objects.
            XmlCDataSection cmlsect = xAuto.FirstChild as XmlCDataSection;
            if (cmlsect != null)
                tagElemStr = cmlsect.Value;

            if (String.IsNullOrEmpty(tagElemStr))
            {
                m_Manager.Objects.Clear();
                m_Chart.NeedRedraw();
                OnPropertyChanged();
            }
            else
            {
                
                // LoadXml throws on malformed text, and so may the drawing-object loader; both
                // land in the catch below.
                try
                {
                    XmlDocument lastStatedoc = new XmlDocument();
                    if (!String.IsNullOrEmpty(tagElemStr))
                        lastStatedoc.LoadXml(tagElemStr);
                    XmlElement lastState2 = lastStatedoc.DocumentElement;
                    LoadDrawObjectsXmlElements(lastState2);
                }
                catch
                {
                    string str = Locale.GetString("לא ניתן לטעון תבנית");
                    AceMessageBox.Show(AceMessageBoxButtons.OK, AceMessageBoxResult.Yes, Locale.GetString("שמירת תבנית גרף לנייר"), str);
                    return;
                }
            }

            m_TemplateAutoDelToolStrip.Enabled = m_TemplateAutoLoadToolStrip.Enabled = IsAutoSaveFile();
        }


        /// <summary>
        /// Applies the full template of the current main item; silent suppresses every prompt and
        /// message.
        /// </summary>
        private bool TryApplyAutoTemplate(bool silent = false)
        {
            return LoadChartTemplate(GetAutoSaveFname(), silent);
        }
        /// <summary>
        /// Returns false for an empty name, a file that does not resolve, a user refusal, a load
        /// exception (which is logged) or a null template. Otherwise it applies the template
        /// through AceControlsManager and returns true.
        /// </summary>
        private bool LoadChartTemplate(string fname, bool silent = true)
        {
            if (String.IsNullOrEmpty(fname))
                return false;
            string fileFullName = Aoc.AceFile.Instance.GetFile(null, "Templates", fname);
            if (fileFullName == null)
            {
                if(!silent)
                    AceMessageBox.Show(AceMessageBoxButtons.OK, AceMessageBoxResult.OK, Locale.GetString("טעינת תבנית גרף לנייר"), "לא נמצאה תבנית עבור נייר זה");
                return false;
            }
            if (!silent)
            {
                string msg = Locale.GetString("פעולה זו עשוייה להחליף את תצוגת הגרף, האם להמשיך?");
                AceMessageBoxResult msgRes = AceMessageBox.Show(AceMessageBoxButtons.YesNo, AceMessageBoxResult.Yes, Locale.GetString("טעינת תבנית גרף לנייר"), msg);
                if (msgRes != AceMessageBoxResult.Yes)
                    return false;
            }

            MziObjectTemplate tmp = null;
            try
            {
                // Load errors are logged at info level and swallowed, so a damaged template only
                // makes this method return false.
                tmp = MziObjectTemplate.Load(fileFullName);
            }
            catch(Exception e)
            {
                Aoc.Logger.WriteInfo("Failed to Auto load Chart template from {0}. {1}", fileFullName, e.Message);
                return false;
            }
            if (tmp == null)
                return false;

            AceControlsManager.Instance.ApplyTemplate(tmp, this);
            // Runs again after the template's settings have been applied to this control.
            this.OnAfterInitialize();
      
            return true;

        }

        /// <summary>
        /// Tries the saved template first, with no prompts. When it fails and setDefaultOnFail is
        /// set, the studies fall back to the default study string "MAIN;VOL". When neither happens,
        /// the studies stay as they are.
        /// </summary>
        private void LoadAutoTemplate(bool setDefaultOnFail = false)
        {
            if (TryApplyAutoTemplate(true))
            {
                //remove old object when there is auto save template
                m_LayoutObjectsXmlElements = null;
                // The item studies in the main area (index 0) are removed so they do not mix with
                // the state the template brought.
                RemoveItemsStudies();
                return;
            }
            if (setDefaultOnFail)
                m_StudiesManager.SetStudies("MAIN;VOL");
        }
        #endregion

        #region Controls
        /// <summary>
        /// Sets the statistic (cursor) window's captions to localized text and lays the window out
        /// right to left.
        /// </summary>
        private void SetCursorWindowHebrewCaptions()
        {
            m_Chart.StatisticWindowChangeCaption = "שינוי";
            m_Chart.StatisticWindowCloseCaption = "סגירה";
            m_Chart.StatisticWindowCurrentCaption = "נוכחי";
            m_Chart.StatisticWindowDateCaption = "זמן";
            m_Chart.StatisticWindowHighCaption = "גבוה";
            m_Chart.StatisticWindowLastCaption = "אחרון";
            m_Chart.StatisticWindowLowCaption = "נמוך";
            m_Chart.StatisticWindowOpenCaption = "פתיחה";
            m_Chart.StatisticWindowPercentCaption = "אחוז";
            m_Chart.StatisticWindowSymbolCaption = "נייר";
            m_Chart.StatisticWindowVolumeCaption = "מחזור";
            m_Chart.StatisticWindowNoValueCaption = "ללא ערך";
            m_Chart.StatisticWindow.RightToLeft = RightToLeft.Yes;

            // "#,###" adds thousands separators to volume, so 1234567 is shown as "1,234,567".
            m_Chart.SetStatisticFormulaFormat("VOLUME", "#,###");
            // Semicolon-separated entries of field:caption pairs that pick which values the
            // statistic window lists and what each one is called.
            m_Chart.StatisticWindowItems = "CODE:נייר;DATE:תאריך;Time:זמן;OPEN:פתיחה;HIGH:גבוה;LOW:נמוך;CLOSE:סגירה";
        }
        #endregion

        #region data
        /// <summary>
        /// Registers the formula plugins once per process for every chart, guarded by the static
        /// IsLoadPlugins.
        /// </summary>
        public static void LoadPlugins()
        {
            if (IsLoadPlugins)
                return;
            PluginManager.RegExecutingAssembly();
            string appPath = AceFile.Instance.AceAppData;
            string pluginPath = System.IO.Path.Combine(appPath, "Plugins");
            string imagePath = System.IO.Path.Combine(AceFile.Instance.RunDir, "Image\\EasyChart");

            // The exception leaves IsLoadPlugins false, so a later call tries again.
            if (!System.IO.Directory.Exists(pluginPath))
                throw new AceException("Studies: Plugins folder is not exist");

            // The image root is set before the plugins load.
            FormulaHelper.ImageRoot = imagePath;
            PluginManager.Load(pluginPath);
            IsLoadPlugins = true;
        }

        /// <summary>
        /// Creates the intraday and historical managers with this control as their update receiver.
        /// The historical manager shares the studies manager's BaseStudyHelper only if
        /// m_StudiesManager already exists, so InitStudiesManager has to run first for that link to
        /// be made.
        /// </summary>
        private void InitChartDataManager()
        {
            m_IntradayManager = new ChartIntradayDataManager(CoreClient, this);
            m_HistManager = new ChartHistoricalDataManager(CoreClient, this);

            if (m_StudiesManager != null)
                (m_HistManager as ChartHistoricalDataManager).BaseStudyHelper = m_StudiesManager.BaseStudyHelper;

            // The historical manager is the active data source until something switches it.
            ChartDataManager = m_HistManager;
        }
        #endregion
        #endregion

        #region ChartHist
        #region customization

        /// <summary>
        /// Picks a label template: the full OHLC list with the date, or the main item's name with
        /// the close. Time of day is added only for non-historical cycles, so item "X" on an
        /// intraday cycle gives "X {CLOSE} {D:yyyy-MM-dd HH:mm:ss}". Short mode with no main item
        /// returns an empty string.
        /// </summary>
        private string GetPriceLabelFormat()
        {
            bool isHistCycle = IsHistCycle;

            if (FullPriceLabelFormat)
            {
                if (isHistCycle)
                    return "{OPEN}:פתיחה {HIGH}:גבוה {LOW}:נמוך {CLOSE}:סגירה {D:yyyy-MM-dd}";
                else return "{OPEN}:פתיחה {HIGH}:גבוה {LOW}:נמוך {CLOSE}:סגירה {D:yyyy-MM-dd HH:mm:ss}";
            }
            else
            {
                ItemInfo item = MainItem;
                if(item == null )
                    return string.Empty;

                if (isHistCycle)
                    return item.Name + " {CLOSE} {D:yyyy-MM-dd}";
                else return item.Name + " {CLOSE} {D:yyyy-MM-dd HH:mm:ss}";
            }
        }
        #endregion
        #region chart data

        #region IAocHistUpdatee
        /// <summary>
        /// May be called from a data thread, so it only updates shared flags under the same lock
        /// RebindChartData takes, and it clears the timeout and error states.
        /// </summary>
        public void OnDataUpdate(IAocHistUser user, bool totalUpdate)
        {
            bool first = false;
            using (TimedLock.Lock(m_StudiesManager))
            {
                m_DataChanged = true;
                m_TimeoutData = false;
                ErrorHistData = false;
                // Copies the pending first-item-list marker into m_FirstDataChanged. Only this
                // first response after an item list change rebinds at once; later updates wait for
                // the GUI timer, which sees m_DataChanged.
                m_FirstDataChanged = first = m_FirstItemListChanged;
            }
            if (first)
                RebindChartData();
        }

        /// <summary>
        /// Only raises the flag; the next GUI tick shows the message through SetSafeErrorData.
        /// </summary>
        public void OnDataTimeOut(IAocHistUser user)
        {
            using (TimedLock.Lock(m_StudiesManager))
            {
                m_TimeoutData = true;
            }
        }
        #endregion

        /// <summary>
        /// Outside the first-data phase a rebind is always allowed. Inside it, a rebind is allowed
        /// only if the manager for the current cycle (historical or intraday) holds data for the
        /// main item, so an empty first response does not bind an empty chart. The method returns
        /// false if either manager is not of the expected concrete type.
        /// </summary>
        private bool IsAllowToRebindDataAfterFirstChange()
        {
            if (!m_FirstDataChanged)
                return true;

            ChartHistoricalDataManager histMan = m_HistManager as ChartHistoricalDataManager;
            ChartIntradayDataManager intraMan = m_IntradayManager as ChartIntradayDataManager;
            if (histMan == null || intraMan == null)
                return false;

            bool histCycle = IsHistCycle;
            if ((histCycle && !histMan.DataManager.IsEmpty(MainItem)) || (!histCycle && !intraMan.DataManager.IsEmpty(MainItem)))
                return true;

            return false;
        }

        /// <summary>
        /// Runs on the GUI thread by re-posting itself through AceBar.BeginInvoke. An exception
        /// while reaching the bar just returns, with m_DataChanged still set, so a later timer tick
        /// tries again.
        /// </summary>
        private void RebindChartData()
        {
            #region set rebind on guithread
            XMziBar aceBar = null;
            try
            {
                aceBar = MziGui.Application.AceBar;
                if (aceBar != null && aceBar.InvokeRequired)
                {
                    System.Action ret = () =>
                    {
                        RebindChartData();
                    };
                    aceBar.BeginInvoke(ret);
                    return;
                }
            }
            catch
            {
                return;
            }
            #endregion
            using (TimedLock.Lock(m_StudiesManager))
            {
                #region canRebind

                // When the control is inactive, m_DataChanged stays set; OnControlActivate calls
                // this method again, and that call performs the bind.
                if (!m_DataChanged || !ActiveStatus)
                    return;

                // if it's first update when the control is activated
                // and the resources are not set - don't update
                if (m_FirstItemListChanged && !m_FirstDataChanged)
                    return;

                // if the data is changed second time in first data changed
                if (!IsAllowToRebindDataAfterFirstChange())
                {
                    // This update is dropped, but m_FirstDataChanged stays set, so the next
                    // OnDataUpdate calls this method again straight away.
                    m_DataChanged = false;
                    return;
                }

                HideTimeoutBackGroundText();

                ChartHistoricalDataManager histMan = m_HistManager as ChartHistoricalDataManager;
                // The data kind is set before SetComparedDataTransform because that method chooses
                // the transform from it.
                if (histMan != null && MainItem != null)
                    DisplayedDataKind = histMan.GetItemRealDataKind(MainItem);
                SetComparedDataTransform();
                UpdateIntraDayExchangeTimes();
                #endregion

                // First data is bound at once; later updates only mark the chart for rebinding.
                if(m_FirstDataChanged)
                    m_Chart.TryImmediateBindData();
                else m_Chart.NeedRebind();

                // With a fixed number of bars on first data, the view is reset. If the period
                // option is not Auto, the view is first reset with refresh suspended, the data
                // cycle is switched to the one matching the fixed bar count, and then the view is
                // reset again with refresh on. In every other case the current period is just
                // refreshed.
                if (m_FirstDataChanged && FixedBarsNumber)
                {
                    if (ChartPeriodOption != ChartPeriodOption.Auto)
                    {
                        m_ChartPeriodManager.SuspendViewRefresh = true;
                        m_ChartPeriodManager.ForceResetCurrentChartView();
                        m_ChartPeriodManager.SuspendViewRefresh = false;
                        ChartDataCycle cd = GetPeriodFixedBarsMatchCycle();
                        if (cd != DataCycle)
                            SetDataCycle(cd);
                    }
                    m_ChartPeriodManager.ForceResetCurrentChartView();
                }
                else m_ChartPeriodManager.RefreshChartPeriod(true);

                NeedSetBaseRateView();
                // The flags are cleared inside the same lock OnDataUpdate takes, so an update
                // arriving during the bind waits and then sets them again for the next tick.
                m_DataChanged = false;
                m_FirstItemListChanged = false;
                m_FirstDataChanged = false;

                m_Chart.ShowLastCursor();
            }
        }




        #endregion
        #region chart intra-day

        #region chart intra-day - data
        /// <summary>
        /// Only the first intraday session is checked. If the data has points before that session
        /// opens or after it closes, the session is widened to those points, using their hour and
        /// minute only. For example, a 10:00–17:00 session with data from 09:45 to 17:20 becomes
        /// 09:45–17:20.
        /// </summary>
        private void UpdateIntraDayExchangeTimes()
        {
            if (IsHistCycle)
                return;

            ChartIntradayDataManager intraMan = m_IntradayManager as ChartIntradayDataManager;
            if (intraMan == null || intraMan.DataManager == null)
                return;

            ExchangeIntraday intra = m_Chart.IntradayInfo;
            if (intra == null || intra.Count == 0)
                return;

            // Session times are stored as OLE Automation dates; when both convert to
            // DateTime.MinValue there is no session to adjust.
            DateTime open = DateTime.FromOADate(intra[0].Time1);
            DateTime close = DateTime.FromOADate(intra[0].Time2);
            if (open == DateTime.MinValue && close == DateTime.MinValue)
                return;

            {
                DateTime optOpen, optClose;
                if (!intraMan.DataManager.GetMinMaxPointsTime(out optOpen, out optClose, -5))
                    return;

                // the market open might be longer
                bool hasChanges = false;
                if (ChartItemPoints.CompareTimes(open, optOpen) > 0)
                {
                    // The year-1 date is a carrier for the time of day; only hour and minute are
                    // compared and used.
                    open = new DateTime(1, 1, 1, optOpen.Hour, optOpen.Minute, 0);
                    hasChanges = true;
                }
                if (ChartItemPoints.CompareTimes(close, optClose) < 0)
                {
                    close = new DateTime(1, 1, 1, optClose.Hour, optClose.Minute, 0);
                    hasChanges = true;
                }
                if (hasChanges)
                {
                    // A new session object is built and assigned, so the chart's existing
                    // IntradayInfo is replaced rather than edited.
                    m_Chart.IntradayInfo = ChartPeriodManager.CreateExchangeIntraday(intra, open, close);
                }
            }
        }
        /// <summary>
        /// Clears the background text only while it is still the timeout message this control
        /// wrote, so any other text stays.
        /// </summary>
        private void HideTimeoutBackGroundText()
        {
            using (TimedLock.Lock(m_StudiesManager))
            {
                if (m_Chart.BackgroundText == m_LastTimeoutBackGroundText)
                {
                    m_TimeoutData = false;
                    m_Chart.BackgroundText = String.Empty;
                }
            }
        }
        /// <summary>
        /// This getter has a side effect: it builds the timeout message with a suffix for the
        /// database kind and stores it in m_LastTimeoutBackGroundText. There are three variants: a
        /// "Net" type, a net flag on another type, and local. HideTimeoutBackGroundText compares
        /// against the stored value.
        /// </summary>
        private string TimeoutBackGroundText
        {
            get
            {
                m_LastTimeoutBackGroundText = m_TimeOutMsg;
                string dbKind = CoreClient.AocHistDbType;
                bool isNet = CoreClient.IsNetAocHistDb;
                string curDbStr = "מקומי";
                if (dbKind == "Net")
                    curDbStr = "רשת";
                else
                    if (isNet)
                        curDbStr = "רשת בעדכון";
                m_LastTimeoutBackGroundText = string.Format("{0} - {1}", m_TimeOutMsg, curDbStr);

                return m_LastTimeoutBackGroundText;
            }
        }
        /// <summary>
        /// Reads and resets the timeout flag in one locked step, so each timeout is shown once; the
        /// text and ErrorHistData are then set outside the lock. OnDataUpdate clears ErrorHistData
        /// when data arrives later.
        /// </summary>
        protected void SetSafeErrorData()
        {
            string theStr = String.Empty;
            bool timeoutData = false;

            using (TimedLock.Lock(m_StudiesManager))
            {
                timeoutData = m_TimeoutData;
                m_TimeoutData = false;
            }

            if (timeoutData)
            {
                if (timeoutData)
                    theStr = TimeoutBackGroundText;
                m_Chart.BackgroundText = theStr;

                ErrorHistData = true;
            }
        }
        #endregion
        #endregion
        #region chart state
        /// <summary>
        /// Each GUI tick runs the update steps in this order: show any timeout, run a pending
        /// rebind, update the base-rate view, then update the statistic window.
        /// </summary>
        protected override void HandleGuiTimer(object sender, EventArgs e)
        {
            base.HandleGuiTimer(sender, e);
            // instance is being created or deleted? just leave
            if (IsDisposed || Disposing || m_SuspendGuiTimer)
                return;

            SetSafeErrorData();
            RebindChartData();

            SetBaseRatesView();

            UpdateStatisticWindowShow();
        }


        /// <summary>
        /// On first activation the control is detached from its parent while Initialize and
        /// InternalLoadFromElement run, then added back; Parent must not be null at that point.
        /// After that, both managers are activated and any pending data is rebound.
        /// </summary>
        protected override void OnControlActivate(bool firstTime)
        {
            if (firstTime)
            {
                Control parent = this.Parent;
                parent.Controls.Remove(this);
                Initialize();
                if (XmlElement != null)
                    InternalLoadFromElement();
                parent.Controls.Add(this);
            }
            base.OnControlActivate(firstTime);
            
            m_IntradayManager.Active = true;
            m_HistManager.Active = true;

            SetPeriodToolbarButtons();

            RebindChartData();
        }

        /// <summary>
        /// Deactivates both data managers; while the control is inactive, RebindChartData also
        /// returns early through ActiveStatus.
        /// </summary>
        protected override void OnControlDeactivated()
        {
            base.OnControlDeactivated();
            m_IntradayManager.Active = false;
            m_HistManager.Active = false;
        }
        protected override void OnControlActivateDone()
        {
            base.OnControlActivateDone();
            UpdateTopToolbarsLocation();

        }
        protected override void OnControlDockChanged(object data)
        {
            base.OnControlDockChanged(data);
            UpdateTopToolbarsLocation();
        }


        /// <summary>
        /// When the configured transform is 0 or percent view is on, PercentChange is used, except
        /// for the listed data kinds, which get NormalTransform. For example, ShowAsPercent with
        /// Indexes data gives NormalTransform. In all other cases the configured transform is kept.
        /// </summary>
        private void SetComparedDataTransform()
        {
            MainTransformType armtt = MainAreaNormalTransform;
            if (MainAreaNormalTransform == 0 || ShowAsPercent)
            {
                armtt = MainTransformType.PercentChange;
                if (DisplayedDataKind == HistSqlDataKind.Range
                    || DisplayedDataKind == HistSqlDataKind.OTC
                    || DisplayedDataKind == HistSqlDataKind.Indexes
                    || DisplayedDataKind == HistSqlDataKind.General
                    || DisplayedDataKind == HistSqlDataKind.Interest
                    || DisplayedDataKind == HistSqlDataKind.Options
                    || DisplayedDataKind == HistSqlDataKind.Currency
                    )
                {
                    armtt = MainTransformType.NormalTransform;
                }
            }

            m_Chart.MainAreaNormalTransformType = armtt;
        }

        /// <summary>
        /// Depends on m_Chart already existing; the default period option is applied after the
        /// DataChanged handler is attached.
        /// </summary>
        private void InitChartPeriodManager()
        {
            m_ChartPeriodManager = new ChartPeriodManager(m_Chart);
            m_ChartPeriodManager.SymmetricalCompare = SymmetricalCompare;
            m_ChartPeriodManager.DataChanged += new EventHandler(m_ChartPeriodManager_DataChanged);
            SetPeriodOption(m_DefaultChartPeriodOption);
        }
        #endregion

        #region studies
        /// <summary>
        /// Seeds the studies manager from the chart's current formula string and routes its events
        /// back here to keep m_Chart.DefaultFormulas in sync. The same object also serves as the
        /// lock for the data flags.
        /// </summary>
        private void InitStudiesManager()
        {
            m_StudiesManager = new StudiesManager(m_Chart.DefaultFormulas);
            m_StudiesManager.SetPercentView(ShowAsPercent, IsHistCycle);
            m_StudiesManager.TotalDataChanged += new EventHandler(m_StudiesManager_TotalDataChanged);
            m_StudiesManager.StudyRemoved += new StudyEventHandler(m_StudiesManager_StudyRemoved);
            m_StudiesManager.NewStudy += new StudyEventHandler(m_StudiesManager_NewStudy);
            m_StudiesManager.StudyValueChanged += new StudyParamEventHandler(m_StudiesManager_StudyValueChanged);
            
        }

        /// <summary>
        /// The selected study's string is saved before the formula string is rebuilt, so the
        /// selection can be found again afterwards. The study tool controls are refreshed only for
        /// Ace studies.
        /// </summary>
        void m_StudiesManager_StudyValueChanged(object sender, StudyParamEventArgs e)
        {
            if (m_SelectedStudy != null)
                m_SavedSelectedFormulaName = m_SelectedStudy.StudyString();
            m_Chart.DefaultFormulas = m_StudiesManager.AreaStudiesToString();
            if (e != null && e.Study.IsAceStudy)
                UpdateSelectStudyToolControls();

            OnPropertyChanged();
        }

        void m_StudiesManager_NewStudy(object sender, StudyEventArgs e)
        {
            OnAddRemoveStudy(e.Study);
        }

        void m_StudiesManager_StudyRemoved(object sender, StudyEventArgs e)
        {
            OnAddRemoveStudy(e.Study);
        }

        void m_StudiesManager_TotalDataChanged(object sender, EventArgs e)
        {
            OnAddRemoveStudy(null);
        }

        /// <summary>
        /// Shared by the add, remove and total-change events: it pushes the pens and the formula
        /// string back to the chart, refreshes the study tools, and refreshes the statistic window
        /// when it is shown.
        /// </summary>
        private void OnAddRemoveStudy(BaseStudy bs)
        {
            {

                // update pen's dashes
                m_Chart.AreasPens = m_StudiesManager.GetPens();

                // update the string every add/delete formula
                m_Chart.DefaultFormulas = m_StudiesManager.AreaStudiesToString();

                UpdateSelectStudyToolControls();

                // update statistic data after adding / removing a studies
                if (ShowStatisticWindowType == ShowStatisticType.Show)
                    NeedUpdateStatisticWindowShow();

                OnPropertyChanged();
            }
        }
        #endregion
        #region Add to chart
        /// <summary>
        /// Compares by Symbol, position by position. The same reference (including both null)
        /// counts as equal, and one null list as unequal; [A,B] and [B,A] are unequal.
        /// </summary>
        private bool IsEqualItemListContent(ItemInfoList l1, ItemInfoList l2)
        {
            if (l1 == l2) return true;
            if (l1 == null || l2 == null) return false;
            if (l1.Count != l2.Count) return false;
            for (int i = 0; i < l1.Count; i++)
            {
                if (l1[i].Symbol != l2[i].Symbol)
                    return false;
            }
            return true;
        }

        private void AddItemToView(Aoc.Core.Item item)
        {
            m_StudiesManager.AddItemToArea(0 /*MainAreaIndex*/, item);
        }

        private void RemoveItemFromView(Aoc.Core.Item item)
        {
            m_StudiesManager.RemoveItemAtArea(0 /*MainAreaIndex*/, item);
        }

        private void RemoveItemsStudies()
        {
            m_StudiesManager.RemoveItemStudies(0 /*MainAreaIndex*/);
        }

        #endregion
        #region menu

        #region delete
        /// <summary>
        /// Null or a locked chart returns false. The main study may be deleted only while more than
        /// one item exists, and the dividend study is matched by name and never deleted.
        /// </summary>
        private bool AllowDelStudy(BaseStudy bs)
        {
            if (bs == null || Locked)
                return false;

            // main study - min 2 items
            if (bs.IsMain)
                return ItemList.Count > 1;

            // dividend study - never allow delete
            return bs.Name != StudiesManager.DividendStudyName;
        }
        private bool AllowDelSelectedStudy()
        {
            return AllowDelStudy(m_SelectedStudy);
        }
        /// <summary>
        /// Returns false when deletion is not allowed or the studies manager removes nothing.
        /// </summary>
        private bool DeleteSelectedStudy()
        {
            if (!AllowDelSelectedStudy())
            {
                return false;
            }

            bool removedFromSnapShot = false;
            // Uppercased because the study-name constants are compared in uppercase here.
            string selName = m_SelectedStudy.Name.ToUpper();
            bool isMain = m_SelectedStudy.IsMain;
            ItemInfo item;
            // this is an external item that should be removed from snapshot
            if (selName.Contains(StudiesManager.ItemCStudyName) ||
               (ItemList.Count > 1 && isMain != false))
            {
                item = GetSelectedItem();
                if (item != null)
                {
                    RemoveItem(item);
                    removedFromSnapShot = true;
                }
            }

            // set selected study to the previous study (if exist)
            BaseStudy nextSelItem = null;

            // The next selection is the previous study in the same area, or else the last study of
            // the previous area. For example, deleting index 0 of area 2 selects the last study of
            // area 1; deleting index 0 of area 0 selects the last study of area 0.
            int curArea = m_StudiesManager.GetStudyAreaIndex(m_SelectedStudy);
            if (curArea >= 0)
            {
                int curNameIdx = 0;

                curNameIdx = m_StudiesManager[curArea].StudyIndex(m_SelectedStudy);

                // get the previous index
                curNameIdx--;
                if (curNameIdx < 0)
                {
                    curArea--;
                    if (curArea < 0) curArea = 0;
                    // point to the latest item in studies
                    curNameIdx = m_StudiesManager[curArea].Count - 1;
                }

                if (m_StudiesManager.Count > curArea && m_StudiesManager[curArea].Count > curNameIdx)
                {
                    nextSelItem = m_StudiesManager[curArea][curNameIdx];

                    // the next item is dividend and removing the dividend is forbidden -> select the first study
                    if (curArea == 0 && nextSelItem.Name.ToUpper() == StudiesManager.DividendStudyName)
                        nextSelItem = m_StudiesManager[curArea][0];
                }
            }


            bool isOk = false;
            // When the main study is deleted, the study actually removed is the first one in area
            // 0 after index 0 whose name contains the ItemC study name. If there is none, isOk
            // stays false.
            if (isMain && m_StudiesManager.Count > 0)
            {
                BaseStudyArea bsa = m_StudiesManager[0];
                BaseStudy cBs = null;
                for (int i = 1; i < bsa.Count; i++)
                {
                    if (bsa[i].Name.ToUpper().Contains(StudiesManager.ItemCStudyName))
                    {
                        cBs = bsa[i];
                        break;
                    }
                }
                if(cBs != null)
                    isOk = m_StudiesManager.RemoveStudy(cBs);
                
            }
            else isOk = m_StudiesManager.RemoveStudy(m_SelectedStudy);

            // remove item from control if it's still existed
            if (removedFromSnapShot)
            {
                // Runs even when the study removal failed: the remaining items are cloned, the
                // list is cleared, and the clone is passed to ReplaceItemCluster.
                ItemInfoList itemList = CloneItemInfoList(ItemList);

                ItemList.Clear();
                ReplaceItemCluster(itemList);
            }

            // On failure the selection is left as it was, even if an item was removed above.
            if (!isOk)
                return false;

            // reset study details
            ResetSelectedStudyDetails();
            // change to another study
            m_SelectedStudy = nextSelItem;
            OnSelectedStudyChanged(true);

            return isOk;
        }
        /// <summary>
        /// With nothing selected, falls back to the first study named as the main study (matched
        /// case-insensitively, areas in order). The delete that follows is still subject to
        /// AllowDelStudy.
        /// </summary>
        private void DeleteSelectedItem()
        {
            if (!CanDeleteItem)
                return;
            if (GetSelectedItem() == null && m_SelectedStudy == null)
            {
                bool found = false;
                for (int i = 0; !found && i < m_StudiesManager.Count; i++)
                {
                    BaseStudyArea bsa = m_StudiesManager[i];
                    for (int j = 0; !found && j < bsa.Count; j++)
                    {
                        if (String.Compare(bsa[j].Name, StudiesManager.MainStudyName, true) == 0)
                        {
                            m_SelectedStudy = bsa[j];
                            found = true;
                        }
                    }
                }
            }

            DeleteSelectedStudy();
        }
        #endregion
        #region select study
        /// <summary>
        /// Clears the current selection marker and redraws it from the saved name, area and
        /// ordinal.
        /// </summary>
        private void ShowControlSelectedStudy()
        {
            if (m_SavedSelectedFormulaName == null || m_SavedAreaIndex < 0 ||
                m_SavedAreaIndex > m_Chart.Chart.Areas.Count)
                return;

            // remove a marker from current selected study
            if (m_Chart.Chart.SelectedArea != null)
            {
                m_Chart.Chart.SelectedArea.SelectedFormula = null;
                m_Chart.Chart.SelectedArea.SelectedData = null;
            }
            m_Chart.Chart.SelectedArea = null;

            // set the new marker from last selected study
            SelectStudyMakeVisible();
        }
        /// <summary>
        /// Selects the saved area and, among its formula data whose parent formula name matches,
        /// the one at m_SavedSelectedFormulaIndex, counted from zero; index 1 picks the second
        /// match. With no selected study, the studies are rebuilt from the chart's formula string
        /// and the error is logged.
        /// </summary>
        private void SelectStudyMakeVisible()
        {
            if (String.IsNullOrEmpty(m_SavedSelectedFormulaName)
                || m_SavedAreaIndex < 0
                || m_SavedAreaIndex >= m_Chart.Chart.Areas.Count)
                return;

            if (m_SelectedStudy == null)
            {
                ResetSelectedStudyDetails();
                m_StudiesManager.SetStudies(m_Chart.DefaultFormulas);
                Aoc.Logger.WriteException(new Exception("Error: " + m_SavedSelectedFormulaName + "is not exist at StudiesManager"));
                return;
            }

            FormulaArea fa = m_Chart.Chart.Areas[m_SavedAreaIndex];
            fa.Selected = true;
            m_Chart.Chart.SelectedArea = fa;

            int equalsIndex = 0;
            foreach (FormulaData fd in m_Chart.Chart.SelectedArea.FormulaDataArray)
            {
                if (fd.ParentFormula.FormulaName == m_SavedSelectedFormulaName)
                {
                    if (equalsIndex == m_SavedSelectedFormulaIndex)
                    {
                        m_Chart.Chart.SelectedArea.SelectedFormula = fd.ParentFormula;
                        m_Chart.Chart.SelectedArea.SelectedData = fd;
                        break;
                    }
                    equalsIndex++;
                }

            }
            m_Chart.NeedRedraw();
        }

        /// <summary>
        /// Area 0 and ordinal 0 are the defaults after a reset.
        /// </summary>
        private void ResetSelectedStudyDetails()
        {
            m_SavedSelectedFormulaName = null;
            m_SelectedStudy = null;
            m_SavedSelectedFormulaIndex = 0;
            m_SavedAreaIndex = 0;
        }

        /// <summary>
        /// Saves the chart's selection as an area index, a formula name, the matching study and the
        /// ordinal of the selected data among that formula's outputs, compared by reference.
        /// SelectStudyMakeVisible later matches by name and that ordinal. An unknown study resets
        /// the state and resyncs the studies from the chart's formula string.
        /// </summary>
        private void GetSelectedStudyDetails()
        {
            ResetSelectedStudyDetails();
            if (m_Chart.Chart.SelectedArea == null)
                return;

            if (m_Chart.Chart.SelectedArea.SelectedFormula != null
                && !object.Equals(m_Chart.Chart.SelectedArea.SelectedData, null))
            {
                m_SavedAreaIndex = m_Chart.Chart.Areas.IndexOf(m_Chart.Chart.SelectedArea);
                m_SavedSelectedFormulaName = m_Chart.Chart.SelectedArea.SelectedFormula.FormulaName;
                m_SelectedStudy = m_StudiesManager.GetExistStudy(m_SavedAreaIndex, m_SavedSelectedFormulaName);
                if (m_SelectedStudy == null)
                {
                    ResetSelectedStudyDetails();
                    m_StudiesManager.SetStudies(m_Chart.DefaultFormulas);
                    Aoc.Logger.WriteException(new Exception("Error: " + m_SavedSelectedFormulaName + "is not exist at StudiesManager"));
                    return;
                }
                foreach (FormulaData d in m_Chart.Chart.SelectedArea.FormulaDataArray)
                {
                    if ((object)d.ParentFormula == (object)m_Chart.Chart.SelectedArea.SelectedFormula)
                    {
                        if (object.Equals(d, m_Chart.Chart.SelectedArea.SelectedData))
                            break;
                        m_SavedSelectedFormulaIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// The main study maps to MainItem. For an ItemC study, its first parameter is the symbol,
        /// looked up through the core client. Any other study gives null.
        /// </summary>
        private ItemInfo GetSelectedItem()
        {
            if (m_SelectedStudy == null)
                return null;

            string selName = m_SelectedStudy.Name.ToUpper();
            if (selName == StudiesManager.MainStudyName)
            {
                return MainItem;
            }
            else if (selName.Contains(StudiesManager.ItemCStudyName))
            {
                string symb = m_SelectedStudy.GetParamValue(0);
                return ((ICoreBase)CoreClient).GetItemInfo(symb, "");
            }
            return null;
        }
        #endregion
        #endregion
        #endregion

        #region skin shortcut
        /// <summary>
        /// Colors and font come from the default draw style. The toolbars are rebuilt only once the
        /// control is initialized, but their skin is always updated.
        /// </summary>
        protected override void OnSkinChanged()
        {
            base.OnSkinChanged();
            DrawStyle ds = GetDrawStyle();
            BackColor = ds.BackColor;
            ForeColor = ds.ForeColor;
            Font = ds.Font;
            m_NoChartLabel.Font = ds.Font;
            m_Chart.Chart.FollowBarsImag = GetImage("ShowRight.png");

            if (IsInitialized)
            {
                InitToolBars();
            }
            UpdateToolBarsSkin();

            UpdateChartSkin(ds);
            UpdateDrawPanelSkin();
            
            SetDividendImage();

            UpdateTopToolbarsLocation();
        }

        /// <summary>
        /// DIVIDEND is reached through the type name FML, so the image is set on shared state
        /// rather than on this instance.
        /// </summary>
        private static void SetDividendImage()
        {
            FML.DIVIDEND.Image = GetImage("flag.png");
        }

        /// <summary>
        /// The same three draw styles are applied to all three toolbars.
        /// </summary>
        private void UpdateToolBarsSkin()
        {
            DrawStyle toolBorderDs = GetDrawStyle("ToolBar");
            DrawStyle datePickerDs = GetDrawStyle("DatePicker");
            DrawStyle dateBorderDs = GetDrawStyle("DatePickerBorder");

            UpdateAceToolSkin(m_PeriodToolBar, toolBorderDs, datePickerDs, dateBorderDs);
            UpdateAceToolSkin(m_DatesToolBar, toolBorderDs, datePickerDs, dateBorderDs);
            UpdateAceToolSkin(m_StudiesToolBar, toolBorderDs, datePickerDs, dateBorderDs);
        }
        #endregion
    }
}

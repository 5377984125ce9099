/*
 * Caches the page views used for navigation. Each property creates its view the first time it is
 * read and returns that same instance on every later read. Nothing clears the fields, so a page
 * keeps its controls' state between visits for the life of the PageBuf. A view's construction cost
 * falls on the first navigation to it, and pages never read are never built.
 */
namespace DM2S
{
    public class PageBuf
    {
        /// <summary>
        /// Each field stays null until its property is first read, and is the only place that
        /// instance is kept.
        /// </summary>
        private HomeV viewHome;

        /// <summary>
        /// Basic, mail and AP settings each have an open page and an edit page, cached separately
        /// so switching between them keeps both.
        /// </summary>
        private SettingsBasicOpenV viewSettingsBasicOpen;
        private SettingsBasicEditV viewSettingsBasicEdit;

        private SettingsMailOpenV viewSettingsMailOpen;
        private SettingsMailEditV viewSettingsMailEdit;

        private SettingsApOpenV viewSettingsApOpen;
        private SettingsApEditV viewSettingsApEdit;

        /// <summary>
        /// Backs SettingTypeMemPos, whose name differs from the SettingsMemPosV type it returns.
        /// </summary>
        private SettingsMemPosV viewSettingTypeMemPos;

        /// <summary>
        /// The OperateType properties return OperateCheck views; the field and property names
        /// follow the OperateType form.
        /// </summary>
        private OperateCheckStatusV viewOperateTypeStatus;
        private OperateCheckChV viewOperateTypeCh;
        private OperateCheckAntV viewOperateTypeAnt;
        private OperateCheckLogV viewOperateTypeLog;
        private OperateCheckCNumV viewOperateTypeCNum;

        /// <summary>
        /// Remote views: the typed pages, mail account, device list, mail send and history, one
        /// cached instance each.
        /// </summary>
        private RemoteTypeSetV viewRemoteTypeSet;
        private RemoteTypeGetV viewRemoteTypeGet;
        private RemoteTypeLogV viewRemoteTypeLog;
        private RemoteTypeIntervalV viewRemoteTypeInterval;
        private RemoteTypeMemPosV viewRemoteTypeMemPos;
        private RemoteMailAccountV viewRemoteMailAccount;
        private RemoteDeviceListV viewRemoteDeviceList;
        private RemoteMailSendV viewRemoteMailSend;
        private RemoteHistoryV viewRemoteHistory;

        /// <summary>
        /// Calculation input and result are separate cached views, so the input page keeps its
        /// entries while the result page is shown.
        /// </summary>
        private CalcToolInputV viewCalcToolInput;
        private CalcToolResultV viewCalcToolResult;
        private OptionV viewOption;
        private MenteV viewMente;

        /// <summary>
        /// The null check and construction make the first read build the view; every later read
        /// returns the same object.
        /// </summary>
        public HomeV HomePage
        {
            get
            {
                if (viewHome == null)
                    viewHome = new HomeV();
                return viewHome;
            }
        }

        public SettingsBasicOpenV SettingsBasicOpenPage
        {
            get
            {
                if (viewSettingsBasicOpen == null)
                    viewSettingsBasicOpen = new SettingsBasicOpenV();
                return viewSettingsBasicOpen;
            }
        }

        /// <summary>
        /// Returns the same edit view each time, so fields filled in on it are still there when the
        /// user navigates back.
        /// </summary>
        public SettingsBasicEditV SettingsBasicEditPage
        {
            get
            {
                if (viewSettingsBasicEdit == null)
                    viewSettingsBasicEdit = new SettingsBasicEditV();
                return viewSettingsBasicEdit;
            }
        }

        public SettingsMailOpenV SettingsMailOpenPage
        {
            get
            {
                if (viewSettingsMailOpen == null)
                    viewSettingsMailOpen = new SettingsMailOpenV();
                return viewSettingsMailOpen;
            }
        }

        /// <summary>
        /// Mail edit page, created on first read like the others; its constructor runs only once
        /// per PageBuf.
        /// </summary>
        public SettingsMailEditV SettingsMailEditPage
        {
            get
            {
                if (viewSettingsMailEdit == null)
                    viewSettingsMailEdit = new SettingsMailEditV();
                return viewSettingsMailEdit;
            }
        }

        public SettingsApOpenV SettingsApOpenPage
        {
            get
            {
                if (viewSettingsApOpen == null)
                    viewSettingsApOpen = new SettingsApOpenV();
                return viewSettingsApOpen;
            }
        }

        public SettingsApEditV SettingsApEditPage
        {
            get
            {
                if (viewSettingsApEdit == null)
                    viewSettingsApEdit = new SettingsApEditV();
                return viewSettingsApEdit;
            }
        }

        /// <summary>
        /// SettingTypeMemPos maps to viewSettingTypeMemPos and a SettingsMemPosV instance.
        /// </summary>
        public SettingsMemPosV SettingTypeMemPos
        {
            get
            {
                if (viewSettingTypeMemPos == null)
                    viewSettingTypeMemPos = new SettingsMemPosV();
                return viewSettingTypeMemPos;
            }
        }

        /// <summary>
        /// Status check page; as with the other operate pages, one instance serves every visit.
        /// </summary>
        public OperateCheckStatusV OperateTypeStatus
        {
            get
            {
                if (viewOperateTypeStatus == null)
                    viewOperateTypeStatus = new OperateCheckStatusV();
                return viewOperateTypeStatus;
            }
        }

        public OperateCheckChV OperateTypeCh
        {
            get
            {
                if (viewOperateTypeCh == null)
                    viewOperateTypeCh = new OperateCheckChV();
                return viewOperateTypeCh;
            }
        }

        public OperateCheckAntV OperateTypeAnt
        {
            get
            {
                if (viewOperateTypeAnt == null)
                    viewOperateTypeAnt = new OperateCheckAntV();
                return viewOperateTypeAnt;
            }
        }

        public OperateCheckLogV OperateTypeLog
        {
            get
            {
                if (viewOperateTypeLog == null)
                    viewOperateTypeLog = new OperateCheckLogV();
                return viewOperateTypeLog;
            }
        }

        public OperateCheckCNumV OperateTypeCNum
        {
            get
            {
                if (viewOperateTypeCNum == null)
                    viewOperateTypeCNum = new OperateCheckCNumV();
                return viewOperateTypeCNum;
            }
        }

        /// <summary>
        /// RemoteTypeSet and RemoteTypeGet are distinct views, each with its own cached instance.
        /// </summary>
        public RemoteTypeSetV RemoteTypeSet
        {
            get
            {
                if (viewRemoteTypeSet == null)
                    viewRemoteTypeSet = new RemoteTypeSetV();
                return viewRemoteTypeSet;
            }
        }

        public RemoteTypeGetV RemoteTypeGet
        {
            get
            {
                if (viewRemoteTypeGet == null)
                    viewRemoteTypeGet = new RemoteTypeGetV();
                return viewRemoteTypeGet;
            }
        }

        public RemoteTypeLogV RemoteTypeLog
        {
            get
            {
                if (viewRemoteTypeLog == null)
                    viewRemoteTypeLog = new RemoteTypeLogV();
                return viewRemoteTypeLog;
            }
        }

        public RemoteTypeIntervalV RemoteTypeInterval
        {
            get
            {
                if (viewRemoteTypeInterval == null)
                    viewRemoteTypeInterval = new RemoteTypeIntervalV();
                return viewRemoteTypeInterval;
            }
        }

        public RemoteTypeMemPosV RemoteTypeMemPos
        {
            get
            {
                if (viewRemoteTypeMemPos == null)
                    viewRemoteTypeMemPos = new RemoteTypeMemPosV();
                return viewRemoteTypeMemPos;
            }
        }

        /// <summary>
        /// Shares its name with Sys.RemoteMailAccount used in App, but returns a view, not the
        /// account data.
        /// </summary>
        public RemoteMailAccountV RemoteMailAccount
        {
            get
            {
                if (viewRemoteMailAccount == null)
                    viewRemoteMailAccount = new RemoteMailAccountV();
                return viewRemoteMailAccount;
            }
        }

        /// <summary>
        /// This is the device list view, while Sys.RemoteDeviceList holds the list data loaded at
        /// startup.
        /// </summary>
        public RemoteDeviceListV RemoteDeviceList
        {
            get
            {
                if (viewRemoteDeviceList == null)
                    viewRemoteDeviceList = new RemoteDeviceListV();
                return viewRemoteDeviceList;
            }
        }

        public RemoteMailSendV RemoteMailSend
        {
            get
            {
                if (viewRemoteMailSend == null)
                    viewRemoteMailSend = new RemoteMailSendV();
                return viewRemoteMailSend;
            }
        }

        public RemoteHistoryV RemoteHistory
        {
            get
            {
                if (viewRemoteHistory == null)
                    viewRemoteHistory = new RemoteHistoryV();
                return viewRemoteHistory;
            }
        }

        public CalcToolInputV CalcToolInput
        {
            get
            {
                if (viewCalcToolInput == null)
                    viewCalcToolInput = new CalcToolInputV();
                return viewCalcToolInput;
            }
        }

        /// <summary>
        /// Reading CalcToolResult does not create CalcToolInput, or the reverse.
        /// </summary>
        public CalcToolResultV CalcToolResult
        {
            get
            {
                if (viewCalcToolResult == null)
                    viewCalcToolResult = new CalcToolResultV();
                return viewCalcToolResult;
            }
        }

        public OptionV Option
        {
            get
            {
                if (viewOption == null)
                    viewOption = new OptionV();
                return viewOption;
            }
        }

        /// <summary>
        /// Last cached page. Adding a page means a new field and a getter of this same form.
        /// </summary>
        public MenteV Mente
        {
            get
            {
                if (viewMente == null)
                    viewMente = new MenteV();
                return viewMente;
            }
        }
    }
}

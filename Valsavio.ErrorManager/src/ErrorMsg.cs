/*
 * Defines one error record as a mutable struct, plus the enums it uses. Errors supplies explicit
 * numeric codes, DocPart places an error within a document, ErrorMsgVerboseLevel picks how much
 * AsString writes, and LineBreakType picks the separator ErrorList puts between messages. Both
 * constructors fill every field, so strings start empty rather than null, while default(ErrorMsg)
 * leaves them null with Code 0, which is Errors.NotFound. The setters and IncCount change the
 * instance they run on. Since the record is a value type, calling them on a copy, such as a List
 * indexer result or the value Search returns, leaves the stored element unchanged.
 */
using System;

namespace Valsavio.ErrorManager
{
    [Serializable()]
    public struct ErrorMsg
    {
        public Errors Code;
        public string CodeDesc;
        public string Message;
        public string ContextName;
        public string StackTrace;
        public int Count;
        public short EventCategoryID;
        public DocPart DocPart;
        public string DocRef;
        public int LineNumber;

        public ErrorMsg(Errors ErrCode)
        {
            Code = ErrCode;
            CodeDesc = "";
            Message = "";
            ContextName = "";
            Count = 0;
            StackTrace = "";
            EventCategoryID = 0;
            DocPart = DocPart.NotSet;
            DocRef = "";
            LineNumber = 0;
        }


        /// <summary>
        /// Same as the single-argument constructor, but stores ProcName as ContextName, which
        /// AsString() and the IncludeContextName level print between code and message.
        /// </summary>
        public ErrorMsg(Errors ErrCode, string ProcName)
        {
            Code = ErrCode;
            CodeDesc = "";
            Message = "";
            ContextName = ProcName;
            Count = 0;
            StackTrace = "";
            EventCategoryID = 0;
            DocPart = DocPart.NotSet;
            DocRef = "";
            LineNumber = 0;
        }

        /// <summary>
        /// Prefixes "ERROR: " and writes Code by its enum name. Code None prints only the name;
        /// otherwise the context is added when ContextName is not "". Example: Code InvalidCVC,
        /// ContextName "" and Message "bad" give "ERROR: InvalidCVC bad".
        /// </summary>
        public string AsString()
        {
            // Writing "" back changes this instance, so later reads of Message see "" rather than
            // null.
            if (Message == null)
            {
                Message = "";
            }

            string stMsg = "";

            if (this.Code == Errors.None)
            {
                stMsg = this.Code.ToString();
            }
            else
            if (this.ContextName == "")
            {
                stMsg = string.Format("{0} {1}", this.Code, this.Message);
            }
            else
            {
                stMsg = string.Format("{0} {1} {2}", this.Code, this.ContextName, this.Message);
            }

            return "ERROR: " + stMsg;
        }

        /// <summary>
        /// Writes Code as its integer value. Example: Code InvalidCVC (51665) and Message "bad"
        /// give "(51665) bad" for ErrorAndMessage, "bad" for MessageOnly and "51665" for ErrorOnly.
        /// A level outside the enum returns an empty string, and no "ERROR: " prefix is added at
        /// any level.
        /// </summary>
        public string AsString(ErrorMsgVerboseLevel VerboseLevel)
        {
            string stMsg = "";
            if (this.Message == null)
            {
                this.Message = "";
            }

            switch (VerboseLevel)
            {
                case ErrorMsgVerboseLevel.ErrorAndMessage:
                    stMsg = string.Format("({0}) {1}", (int)this.Code, this.Message);
                    break;
                case ErrorMsgVerboseLevel.MessageOnly:
                    stMsg = string.Format("{0}", this.Message);
                    break;
                case ErrorMsgVerboseLevel.ErrorOnly:
                    stMsg = string.Format("{0}", (int)this.Code);
                    break;
                case ErrorMsgVerboseLevel.IncludeContextName:
                    // With an empty ContextName, this level gives the same text as
                    // ErrorAndMessage. A null ContextName falls to the three-part format with an
                    // empty middle.
                    if (this.ContextName == "")
                    {
                        stMsg = string.Format("({0}) {1}", (int)this.Code, this.Message);
                    }
                    else
                    {
                        stMsg = string.Format("({0}) {1} {2}", (int)this.Code, this.ContextName, this.Message);
                    }
                    break;
                default:
                    break;
            }

            return stMsg;
        }
        /// <summary>
        /// Environment.NewLine is replaced first, so a CR LF pair becomes one space rather than
        /// two; bare LF is replaced next, but a lone CR stays. A null Message throws
        /// NullReferenceException, because the null check in AsString is not repeated here.
        /// </summary>
        public string MessageStripLF()
        {
            string s = Message.Replace(Environment.NewLine, " ");
            s = s.Replace("\n", " ");
            return s;
        }

        /// <summary>
        /// Only Code and Message change; ContextName, DocPart, DocRef, LineNumber and the other
        /// fields keep their values.
        /// </summary>
        public void SetError(Errors ErrCode, string ErrMsg)
        {
            Code = ErrCode;
            Message = ErrMsg;
        }

        public void IncCount()
        {
            Count = Count + 1;
        }

        /// <summary>
        /// Sets the fields that ErrorList.ListByDocPart and RenderErrorTable print. CodeDesc,
        /// ContextName, StackTrace, Count and EventCategoryID are left as they were.
        /// </summary>
        public void SetDocPartError(Errors _code, string _message, DocPart _docPart, string _docRef, int _lineNumber)
        {
            Code = _code;
            Message = _message;
            DocPart = _docPart;
            DocRef = _docRef;
            LineNumber = _lineNumber;
        }
    }

    /// <summary>
    /// Values are explicit and not in declaration order. NotFound is 0, so default(Errors) and the
    /// Code of default(ErrorMsg) both read as NotFound. None is 50001 and is the one code
    /// AsString() prints without message or context.
    /// </summary>
    public enum Errors
    {
        None = 50001,
        NotSet = 50000,
        NotFound = 0,
        FailedToConnect = 1,
        CardAuthError = 51661,
        VGISGeneralException = 51700,
        InvalidProcessMode = 51662,
        InvalidIssueLength = 51627,
        InvalidCVC = 51665,
        MissingCardNo = 51608,
        NoCarrier = 51402,
        HostDisconnect = 51403,
        TimeOut = 51404,
        MissingURI = 53046,
        GeneralServerError = 51630,
        APGLogonError = 51637,
        DuplicateCardPosting = 51639,
        GeneralClientError = 51640,
        TokenNotFound = 51642,
        FailedToRetrieveResults = 51643,
        CardInvalidExpiry = 51619,
        CardInvalidStart = 51628,
        TransactionRefAlreadyAuthorised = 53209,
        CardInvalidAmount = 51676,
        InvalidDocumentNumber = 51657,
        InvalidAcquirer = 51607,
        CardFailedLuhn = 51617,
        CardSchemeNotFound = 51615,
        InvalidBIN = 51620,
        TransactionAlreadySettled = 51668,
        CardInvalid = 53207,
        TDSFailed = 51678,
        TDSNotSupportedByMerchant = 51673,
        TDSNotSupportedByBIN = 51677,
        TDSNotSupportedByCard = 51674,
        TDSFailedVERES = 51675,
        TDSFailedDecodeOfPARES = 51680,
        AirPlusException = 53010,
        VGISInvalidDocHeaderValues = 51918,
        TransactionValueMismatch = 51933,
        WebFormInvalidControlCount = 53211,
        SprocFailedToReturnResults = 53212,
        MethodFailedToReturnResults = 53213,
        ClientAuthenticationHashMatchFailed = 53214,
        MessageHashMatchFailed = 53215,
        DBDirectException = 53011,
        NoData = 53032,
        OpenDB = 53035,
        OverSizeData = 53088,
        SkipDoc = 53086,
        InvalidDocType = 53038,
        TestDocumentIntegrity = 53040,
        InvalidDate = 53067,
        SkipAcc = 53054,
        CountryCodeNotFound = 53201,
        SprocException = 53005,
        FileCreate = 53030,
        AVTException = 53000,
        PFGAdminException = 53001,
        PFGBureauException = 53002,
        HostedPayPageException = 53003,
        ConfigException = 53004,
        GeneralMethodError = 53006,
        CMTSException = 53007,
        AuthenticationException = 53008,
        GeneralException = 53009,
        LogSend = 53031,
        OpenRegistry = 53033,
        RegistryKey = 53034,
        OpenDLL = 53036,
        LoadCardStr = 53037,
        ImportDocuments = 53039,
        TestDocumentsIntegrity = 53041,
        LineSumError = 53042,
        NoCardData = 53043,
        InvalidLineUnit = 53044,
        InvalidLineQty = 53045,
        FailedToContactMerchant = 53047,
        DeleteDocFailedDueToStatus = 53048,
        PatchAlreadyApplied = 53049,
        CancelTransactionFailed = 53050,
        ReleaseTransactionFailed = 53051,
        PayPageValidationFailed = 53052,
        AccNotClear = 53053,
        InvalidPSPID = 53055,
        InvalidTaxTreatment = 53056,
        InvalidDiscountTreatment = 53057,
        InvalidDelimiterCount = 53058,
        UserNotFound = 53059,
        CreateEnhancedData = 53060,
        CreateMCLIDDoc = 53061,
        DocumentNotFound = 53062,
        BatchAlreadyAssigned = 53063,
        InvalidGrossAmount = 53064,
        TooManyTaxSummaryItems = 53065,
        APGUnknownError = 53066,
        EmailFailed = 53068,
        MissingDefaultMerchant = 53069,
        MissingCurrencies = 53070,
        MissingMerchantCurrencies = 53071,
        MissingMerchantAccount = 53072,
        UserPWChangeFailed = 53073,
        SessionAuthenticationFailed = 53074,
        UserPWExpired = 53075,
        UserDisabled = 53076,
        ClientDisabled = 53077,
        UserPWFailedPolicyCheck = 53078,
        UserLockedOut = 53079,
        UserPWRecentlyUsed = 53080,
        MerchantCurrencyNotSupported = 53081,
        MissingDefaultCurrency = 53082,
        UnsupportedMode = 53083,
        InvalidTaxRate = 53084,
        ValidationError = 53085,
        InvalidRegistration = 53087,
        FileExists = 53089,
        MissingBINCacheData = 53090,
        ApplicationNotAssigned = 53091,
        MerchantDisabled = 53092,
        MerchantOffLine = 53093,
        DuplicateAccount = 53094,
        ValueIsNull = 53095,
        APTExpired = 53096,
        APTExceedsMaxUsage = 53097,
        APTExceedsMaxUsageValue = 53098,
        APTCurrencyNotSupported = 53099,
        APTNotFound = 53100,
        A2PReasonOther = 53101,
        A2PReasonNotOrdered = 53102,
        A2PReasonMissingPORef = 53103,
        A2PReasonNotDelivered = 53104,
        A2PReasonMissingItems = 53105,
        A2PReasonIncorrectQty = 53106,
        A2PReasonIncorrectValue = 53107,
        CurrencyCodeNotFound = 53200,
        InvalidLogon = 53202,
        FileOpenFailed = 53203,
        FileReadFailed = 53204,
        DirectoryNotFound = 53205,
        ConfigError = 53206,
        CardAmountNotEqualToDocumentGross = 53208,
        SettleFailed = 53210,
        InvalidTxRefGUID = 53216,
        MissingRootNode = 53217,
        XMLError = 53218,
    }


    /// <summary>
    /// ErrorAndMessage is 0, so a default level produces the "(code) message" form.
    /// </summary>
    public enum ErrorMsgVerboseLevel
    {
        ErrorAndMessage = 0,
        MessageOnly = 1,
        ErrorOnly = 2,
        IncludeContextName = 3,
    }

    /// <summary>
    /// NotSet is 0 and is what both ErrorMsg constructors assign.
    /// </summary>
    public enum DocPart
    {
        NotSet = 0,
        Header = 1,
        Line = 2,
        Card = 3,
        CardResponse = 4,
        BatchHeader = 5,
    }

    /// <summary>
    /// None starts at 1, so default(LineBreakType) is 0 and names no member. ErrorList.AsString
    /// uses no separator for 0.
    /// </summary>
    public enum LineBreakType
    {
        None = 1,
        CRLF,
        HTML,
        Comma,
        SemiColon
    }
}

#pragma warning disable 1591

namespace BriveTor.ASM.Common.WebServices {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/ASM/")]
    public class Legend {
        
        private bool visibleField;
        
        private int borderThicknessField;
        
        private int marginsTopField;
        
        private int spanPercentageField;
        
        private string formatStringField;
        
        private FontInfo fontInfoField;
        
        private StringAlignment locationField;
        
        private ChartDashStyle borderStyleField;
        
        private int maxRangeField;
        
        /// <remarks/>
        public bool Visible {
            get {
                return this.visibleField;
            }
            set {
                this.visibleField = value;
            }
        }
        
        /// <remarks/>
        public int BorderThickness {
            get {
                return this.borderThicknessField;
            }
            set {
                this.borderThicknessField = value;
            }
        }
        
        /// <remarks/>
        public int MarginsTop {
            get {
                return this.marginsTopField;
            }
            set {
                this.marginsTopField = value;
            }
        }
        
        /// <remarks/>
        public int SpanPercentage {
            get {
                return this.spanPercentageField;
            }
            set {
                this.spanPercentageField = value;
            }
        }
        
        /// <remarks/>
        public string FormatString {
            get {
                return this.formatStringField;
            }
            set {
                this.formatStringField = value;
            }
        }
        
        /// <remarks/>
        public FontInfo FontInfo {
            get {
                return this.fontInfoField;
            }
            set {
                this.fontInfoField = value;
            }
        }
        
        /// <remarks/>
        public StringAlignment Location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        /// <remarks/>
        public ChartDashStyle BorderStyle {
            get {
                return this.borderStyleField;
            }
            set {
                this.borderStyleField = value;
            }
        }
        
        /// <remarks/>
        public int MaxRange {
            get {
                return this.maxRangeField;
            }
            set {
                this.maxRangeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/ASM/")]
    public class FontInfo {
        
        private string familyField;
        
        private float emSizeField;
        
        private FontStyle styleField;
        
        /// <remarks/>
        public string Family {
            get {
                return this.familyField;
            }
            set {
                this.familyField = value;
            }
        }
        
        /// <remarks/>
        public float EmSize {
            get {
                return this.emSizeField;
            }
            set {
                this.emSizeField = value;
            }
        }
        
        /// <remarks/>
        public FontStyle Style {
            get {
                return this.styleField;
            }
            set {
                this.styleField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/ASM/")]
    public class ColourRgb {
        
        private int rField;
        
        private int gField;
        
        private int bField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int r {
            get {
                return this.rField;
            }
            set {
                this.rField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int g {
            get {
                return this.gField;
            }
            set {
                this.gField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int b {
            get {
                return this.bField;
            }
            set {
                this.bField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/ASM/")]
    public class Labels {
        
        private int borderThicknessField;
        
        private ColourRgb borderColourField;
        
        private ColourRgb fillColorField;
        
        private ColourRgb fontColorField;
        
        private FontInfo fontInfoField;
        
        private ChartDashStyle borderDrawStyleField;
        
        private string formatStringField;
        
        private ChartDashStyle leaderDrawStyleField;
        
        private int leaderLineThicknessField;
        
        private bool leaderLinesVisibleField;
        
        private bool visibleField;
        
        private StringAlignment headerPositionField;
        
        private StringAlignment footerPositionField;
        
        private string headerField;
        
        private string footerField;
        
        private bool headerVisibleField;
        
        private bool footerVisibleField;
        
        private int x_ExtentField;
        
        private int y_ExtentField;
        
        private StringAlignment ySeriesHorizontalAlignField;
        
        private StringAlignment ySeriesVerticalAlignField;
        
        private bool x_LabelVisableField;
        
        private int titleTopExtentField;
        
        private int x2_ExtentField;
        
        /// <remarks/>
        public int BorderThickness {
            get {
                return this.borderThicknessField;
            }
            set {
                this.borderThicknessField = value;
            }
        }
        
        /// <remarks/>
        public ColourRgb BorderColour {
            get {
                return this.borderColourField;
            }
            set {
                this.borderColourField = value;
            }
        }
        
        /// <remarks/>
        public ColourRgb FillColor {
            get {
                return this.fillColorField;
            }
            set {
                this.fillColorField = value;
            }
        }
        
        /// <remarks/>
        public ColourRgb FontColor {
            get {
                return this.fontColorField;
            }
            set {
                this.fontColorField = value;
            }
        }
        
        /// <remarks/>
        public FontInfo FontInfo {
            get {
                return this.fontInfoField;
            }
            set {
                this.fontInfoField = value;
            }
        }
        
        /// <remarks/>
        public ChartDashStyle BorderDrawStyle {
            get {
                return this.borderDrawStyleField;
            }
            set {
                this.borderDrawStyleField = value;
            }
        }
        
        /// <remarks/>
        public string FormatString {
            get {
                return this.formatStringField;
            }
            set {
                this.formatStringField = value;
            }
        }
        
        /// <remarks/>
        public ChartDashStyle LeaderDrawStyle {
            get {
                return this.leaderDrawStyleField;
            }
            set {
                this.leaderDrawStyleField = value;
            }
        }
        
        /// <remarks/>
        public int LeaderLineThickness {
            get {
                return this.leaderLineThicknessField;
            }
            set {
                this.leaderLineThicknessField = value;
            }
        }
        
        /// <remarks/>
        public bool LeaderLinesVisible {
            get {
                return this.leaderLinesVisibleField;
            }
            set {
                this.leaderLinesVisibleField = value;
            }
        }
        
        /// <remarks/>
        public bool Visible {
            get {
                return this.visibleField;
            }
            set {
                this.visibleField = value;
            }
        }
        
        /// <remarks/>
        public StringAlignment HeaderPosition {
            get {
                return this.headerPositionField;
            }
            set {
                this.headerPositionField = value;
            }
        }
        
        /// <remarks/>
        public StringAlignment FooterPosition {
            get {
                return this.footerPositionField;
            }
            set {
                this.footerPositionField = value;
            }
        }
        
        /// <remarks/>
        public string Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        /// <remarks/>
        public string Footer {
            get {
                return this.footerField;
            }
            set {
                this.footerField = value;
            }
        }
        
        /// <remarks/>
        public bool HeaderVisible {
            get {
                return this.headerVisibleField;
            }
            set {
                this.headerVisibleField = value;
            }
        }
        
        /// <remarks/>
        public bool FooterVisible {
            get {
                return this.footerVisibleField;
            }
            set {
                this.footerVisibleField = value;
            }
        }
        
        /// <remarks/>
        public int X_Extent {
            get {
                return this.x_ExtentField;
            }
            set {
                this.x_ExtentField = value;
            }
        }
        
        /// <remarks/>
        public int Y_Extent {
            get {
                return this.y_ExtentField;
            }
            set {
                this.y_ExtentField = value;
            }
        }
        
        /// <remarks/>
        public StringAlignment YSeriesHorizontalAlign {
            get {
                return this.ySeriesHorizontalAlignField;
            }
            set {
                this.ySeriesHorizontalAlignField = value;
            }
        }
        
        /// <remarks/>
        public StringAlignment YSeriesVerticalAlign {
            get {
                return this.ySeriesVerticalAlignField;
            }
            set {
                this.ySeriesVerticalAlignField = value;
            }
        }
        
        /// <remarks/>
        public bool X_LabelVisable {
            get {
                return this.x_LabelVisableField;
            }
            set {
                this.x_LabelVisableField = value;
            }
        }
        
        /// <remarks/>
        public int TitleTopExtent {
            get {
                return this.titleTopExtentField;
            }
            set {
                this.titleTopExtentField = value;
            }
        }
        
        /// <remarks/>
        public int X2_Extent {
            get {
                return this.x2_ExtentField;
            }
            set {
                this.x2_ExtentField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/ASM/")]
    public class ChartAppearance {
        
        private Labels labelsField;
        
        private Legend legendField;
        
        private Size sizeField;
        
        private ChartConfig chart_configField;
        
        private SeriesChartType chartTypeField;
        
        /// <remarks/>
        public Labels Labels {
            get {
                return this.labelsField;
            }
            set {
                this.labelsField = value;
            }
        }
        
        /// <remarks/>
        public Legend Legend {
            get {
                return this.legendField;
            }
            set {
                this.legendField = value;
            }
        }
        
        /// <remarks/>
        public Size Size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
        
        /// <remarks/>
        public ChartConfig Chart_config {
            get {
                return this.chart_configField;
            }
            set {
                this.chart_configField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public SeriesChartType ChartType {
            get {
                return this.chartTypeField;
            }
            set {
                this.chartTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/ASM/")]
    public class PairOfStringString {
        
        private string firstField;
        
        private string secondField;
        
        /// <remarks/>
        public string first {
            get {
                return this.firstField;
            }
            set {
                this.firstField = value;
            }
        }
        
        /// <remarks/>
        public string second {
            get {
                return this.secondField;
            }
            set {
                this.secondField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/ASM/")]
    public class GroupRags {
        
        private string groupIdField;
        
        private Rags ragsField;
        
        private string groupDescriptionField;
        
        private string groupNameField;

        private int tPortfolioField;

        /// <remarks/>
        public string GroupId {
            get {
                return this.groupIdField;
            }
            set {
                this.groupIdField = value;
            }
        }
        
        /// <remarks/>
        public Rags Rags {
            get {
                return this.ragsField;
            }
            set {
                this.ragsField = value;
            }
        }
        
        /// <remarks/>
        public string GroupDescription {
            get {
                return this.groupDescriptionField;
            }
            set {
                this.groupDescriptionField = value;
            }
        }
        
        /// <remarks/>
        public string GroupName {
            get {
                return this.groupNameField;
            }
            set {
                this.groupNameField = value;
            }
        }

        /// <remarks/>
        public int tPortfolio {
            get {
                return this.tPortfolioField;
            }
            set {
                this.tPortfolioField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/ASM/")]
    public class Chart {
        
        private int greenField;
        
        private int amberField;
        
        private int redField;
        
        private int unanalysedField;
        
        private int lockedField;

        /// <remarks/>
        public int Green {
            get {
                return this.greenField;
            }
            set {
                this.greenField = value;
            }
        }
        
        /// <remarks/>
        public int Amber {
            get {
                return this.amberField;
            }
            set {
                this.amberField = value;
            }
        }
        
        /// <remarks/>
        public int Red {
            get {
                return this.redField;
            }
            set {
                this.redField = value;
            }
        }
        
        /// <remarks/>
        public int Unanalysed {
            get {
                return this.unanalysedField;
            }
            set {
                this.unanalysedField = value;
            }
        }
        
        /// <remarks/>
        public int Locked {
            get {
                return this.lockedField;
            }
            set {
                this.lockedField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class GetRagChartPieDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetRagChartPieDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public Chart Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((Chart)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591

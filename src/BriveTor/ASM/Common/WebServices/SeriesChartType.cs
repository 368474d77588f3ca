namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservices.example/ASM/")]
    public enum SeriesChartType {
        
        /// <remarks/>
        Point,
        
        /// <remarks/>
        FastPoint,
        
        /// <remarks/>
        Bubble,
        
        /// <remarks/>
        Line,
        
        /// <remarks/>
        Spline,
        
        /// <remarks/>
        StepLine,
        
        /// <remarks/>
        FastLine,
        
        /// <remarks/>
        Bar,
        
        /// <remarks/>
        StackedBar,
        
        /// <remarks/>
        StackedBar100,
        
        /// <remarks/>
        Column,
        
        /// <remarks/>
        StackedColumn,
        
        /// <remarks/>
        StackedColumn100,
        
        /// <remarks/>
        Area,
        
        /// <remarks/>
        SplineArea,
        
        /// <remarks/>
        StackedArea,
        
        /// <remarks/>
        StackedArea100,
        
        /// <remarks/>
        Pie,
        
        /// <remarks/>
        Doughnut,
        
        /// <remarks/>
        Stock,
        
        /// <remarks/>
        Candlestick,
        
        /// <remarks/>
        Range,
        
        /// <remarks/>
        SplineRange,
        
        /// <remarks/>
        RangeBar,
        
        /// <remarks/>
        RangeColumn,
        
        /// <remarks/>
        Radar,
        
        /// <remarks/>
        Polar,
        
        /// <remarks/>
        ErrorBar,
        
        /// <remarks/>
        BoxPlot,
        
        /// <remarks/>
        Renko,
        
        /// <remarks/>
        ThreeLineBreak,
        
        /// <remarks/>
        Kagi,
        
        /// <remarks/>
        PointAndFigure,
        
        /// <remarks/>
        Funnel,
        
        /// <remarks/>
        Pyramid,
    }
}

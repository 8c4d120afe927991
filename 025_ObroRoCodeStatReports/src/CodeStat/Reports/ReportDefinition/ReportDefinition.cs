using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace CodeStat.Reports.ReportDefinition
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum BackgroundImageTypeSource {
        
        External,
        
        Embedded,
        
        Database,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum ChartDataPointTypeDataElementOutput {
        
        Output,
        
        NoOutput,
        
        ContentsOnly,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum ChartDerivedSeriesTypeDerivedSeriesFormula {
        
        RuningTotal,
        
        RuningAverage,
        
        MoneyFlow,
        
        OnBalanceVolume,
        
        NegativeVoluneIndex,
        
        PositiveVolumeIndex,
        
        PriceVolumeTrend,
        
        AccumulationDistribution,
        
        Forecasting,
        
        StandardDeviation,
        
        AverageTruerance,
        
        EaseOfMovement,
        
        MassIndex,
        
        Performance,
        
        RateOfChange,
        
        RelativeStrengthIndex,
        
        TRIX,
        
        MACD,
        
        CommodityChannelIndex,
        
        TTestEqualVariances,
        
        TTestUnequalVariances,
        
        TTestPaired,
        
        ZTest,
        
        FTest,
        
        Covariance,
        
        Correlation,
        
        Anova,
        
        TDistribution,
        
        FDistribution,
        
        NormalDistribution,
        
        InverseTDistribution,
        
        InverseFDistribution,
        
        InverseNormalDistribution,
        
        Mean,
        
        Variance,
        
        Median,
        
        BetaFunction,
        
        GammaFunction,
        
        MovingAverage,
        
        ExponentialMovingAverage,
        
        TriangularMovingAverage,
        
        WeightedMovingAverage,
        
        BollingerBands,
        
        MedianPrice,
        
        TypicalPrice,
        
        WeightedClose,
        
        Envelopes,
        
        StochasticIndicator,
        
        ChaikinOscillator,
        
        DetrendedPriceOscillator,
        
        VolatilityChankins,
        
        VolumeOscillator,
        
        WilliansR,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum ChartLegendColumnTypeColumnType {
        
        Text,
        
        SeriesSymbol,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum ChartMemberTypeDataElementOutput {
        
        Output,
        
        NoOutput,
        
        ContentsOnly,
        
        Auto,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum ChartTypeCodeLanguage {
        
        [XmlEnumAttribute("CSharp ")]
        CSharp,
        
        VB,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum ChartTypeDataElementOutput {
        
        Output,
        
        NoOutput,
        
        ContentsOnly,
        
        Auto,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum CustomReportItemTypeDataElementOutput {
        
        Output,
        
        NoOutput,
        
        ContentsOnly,
        
        Auto,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum DataSetTypeAccentSensitivity {
        
        True,
        
        False,
        
        Auto,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum DataSetTypeCaseSensitivity {
        
        True,
        
        False,
        
        Auto,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum DataSetTypeInterpretSubtotalsAsDetails {
        
        True,
        
        False,
        
        Auto,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum DataSetTypeKanatypeSensitivity {
        
        True,
        
        False,
        
        Auto,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum DataSetTypeWidthSensitivity {
        
        True,
        
        False,
        
        Auto,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum EvaluationModeType {
        
        Auto,
        
        Constant,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum FilterTypeOperator {
        
        Equal,
        
        Like,
        
        NotEqual,
        
        GreaterThan,
        
        GreaterThanOrEqual,
        
        LessThan,
        
        LessThanOrEqual,
        
        TopN,
        
        BottomN,
        
        TopPercent,
        
        BottomPercent,
        
        In,
        
        Between,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum GaugeInputValueTypeDataElementOutput {
        
        Output,
        
        NoOutput,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum GaugePanelTypeDataElementOutput {
        
        Output,
        
        NoOutput,
        
        ContentsOnly,
        
        Auto,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum GroupTypeDataElementOutput {
        
        Output,
        
        NoOutput,
        
        ContentsOnly,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum ImageTypeDataElementOutput {
        
        Output,
        
        NoOutput,
        
        ContentsOnly,
        
        Auto,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum ImageTypeSizing {
        
        AutoSize,
        
        Fit,
        
        FitProportional,
        
        Clip,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType = true, Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition")]
    public enum ImageTypeSource {
        
        External,
        
        Embedded,
        
        Database,
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition", IncludeInSchema=false)]
    public enum ItemChoiceType {
        
        [XmlEnumAttribute("##any:")]
        Item,
        
        Source,
        
        Value,
    }
}

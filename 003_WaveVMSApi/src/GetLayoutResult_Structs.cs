/*
 * Holds layout replies in two wrappers that share the IWaveResult fields and start with Error 0
 * and ErrorMessage "OK". GetLayoutRecordsResult carries an array of layouts under Layouts, and
 * GetLayoutRecordResult carries a single layout under Response. Each layout lists items that place
 * a resource on it by left, top, right and bottom edges, with optional zoom, contrast and
 * dewarping settings per item.
 */
using System;

namespace WaveVMSApi
{
    public class GetLayoutRecordsResult : IWaveResult
    {
        public GetLayoutRecordsResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        /// <summary>
        /// Named Layouts rather than Response, unlike the single-layout wrapper, so code reading
        /// either wrapper must use the matching name.
        /// </summary>
        public GetLayoutRecordResponse[] Layouts { get; set; }
    }


    public class GetLayoutRecordResult : IWaveResult
    {
        public GetLayoutRecordResult()
        {
            Error = 0;
            ErrorMessage = "OK";
        }

        public Int32 Error { get; set; }
        public String ErrorMessage { get; set; }
        public String Server { get; set; }
        public GetLayoutRecordResponse Response { get; set; }
    }

    public class GetLayoutRecordResponse
    {
        public String id { get; set; }
        public String parentId { get; set; }
        public String name { get; set; }
        public double cellAspectRatio { get; set; }
        public double cellSpacing { get; set; }
        public GetLayoutRecord_Item[] items { get; set; }
        public Boolean locked { get; set; }
        public Int32 fixedWidth { get; set; }
        public Int32 fixedHeight { get; set; }
        /// <summary>
        /// Int32 here, while DeviceRecordDto keeps its logicalId as a String.
        /// </summary>
        public Int32 logicalId { get; set; }
        public String backgroundImageFilename { get; set; }
        public Int32 backgroundWidth { get; set; }
        public Int32 backgroundHeight { get; set; }
        public double backgroundOpacity { get; set; }
    }

    public class GetLayoutRecord_Item
    {
        public String id { get; set; }
        public Int32 flags { get; set; }
        /// <summary>
        /// The edges are doubles, and nothing here checks that left does not exceed right or that
        /// top does not exceed bottom.
        /// </summary>
        public double left { get; set; }
        public double top { get; set; }
        public double right { get; set; }
        public double bottom { get; set; }
        public double rotation { get; set; }
        public String resourceId { get; set; }
        public String resourcePath { get; set; }
        /// <summary>
        /// The zoom edges and zoomTargetId are separate from the item's own edges; this class does
        /// not relate them.
        /// </summary>
        public double zoomLeft { get; set; }
        public double zoomTop { get; set; }
        public double zoomRight { get; set; }
        public double zoomBottom { get; set; }
        public String zoomTargetId { get; set; }
        public GetLayoutRecord_Item_Contrastparams contrastParams { get; set; }
        public GetLayoutRecord_Item_Dewarpingparams dewarpingParams { get; set; }
        public Boolean displayInfo { get; set; }
        public Boolean controlPtz { get; set; }
        public Boolean displayAnalyticsObjects { get; set; }
        public Boolean displayRoi { get; set; }
    }

    public class GetLayoutRecord_Item_Contrastparams
    {
        public Boolean enabled { get; set; }
        public double blackLevel { get; set; }
        public double whiteLevel { get; set; }
        public double gamma { get; set; }
    }

    public class GetLayoutRecord_Item_Dewarpingparams
    {
        public Boolean enabled { get; set; }
        /// <summary>
        /// The dewarping angles and factors are float, whereas the contrast levels use double.
        /// </summary>
        public float xAngle { get; set; }
        public float yAngle { get; set; }
        public float fov { get; set; }
        public float panoFactor { get; set; }
    }
}

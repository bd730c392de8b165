/*
 * Holds the decoding settings: a general switch, a count and a type, then three engine groups X3,
 * X5 and X6. Each engine group has an enable flag, a timeout in milliseconds and a level, and only
 * X5 and X6 also have a minimum contrast. Every property just stores its field, so nothing ties an
 * engine's flag to DecodingEnable or checks that timeouts and levels are in range. The Category
 * attribute groups the properties under Basics and under one heading per engine in a PropertyGrid.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace HandyModule.Camera
{
    public partial class CameraOptions
    {
        /// <summary>
        /// Starts true, so decoding is on in a new instance until it is set otherwise.
        /// </summary>
        private Boolean _DecodingEnable = true;
        /// <summary>
        /// 启用解码.
        /// </summary>
        [Description("启用解码")]
        [Category("Basics")]
        public Boolean DecodingEnable
        {
            get { return _DecodingEnable; }
            set { _DecodingEnable = value; }
        }

        /// <summary>
        /// Has no initializer and so starts at 0; no lower or upper bound is checked.
        /// </summary>
        private int _DecodingNumber;
        /// <summary>
        /// 解码数量.
        /// </summary>
        [Description("解码数量")]
        [Category("Basics")]
        public int DecodingNumber
        {
            get { return _DecodingNumber; }
            set { _DecodingNumber = value; }
        }

        /// <summary>
        /// Starts at the DecodingType value numbered 0.
        /// </summary>
        private DecodingType _DecodingType;
        /// <summary>
        /// 解码类型.
        /// </summary>
        [Description("解码类型")]
        [Category("Basics")]
        public DecodingType DecodingType
        {
            get { return _DecodingType; }
            set { _DecodingType = value; }
        }

        /// <summary>
        /// The three engine flags all start true, so X3, X5 and X6 are on by default, independent
        /// of DecodingEnable.
        /// </summary>
        private Boolean _X3Enable = true;
        /// <summary>
        /// 启用状态.
        /// </summary>
        [Description("启用状态")]
        [Category("X3 Engine")]
        public Boolean X3Enable
        {
            get { return _X3Enable; }
            set { _X3Enable = value; }
        }

        /// <summary>
        /// Per its Description the timeout is in milliseconds. It starts at 0, as does every level
        /// and contrast value below.
        /// </summary>
        private int _X3ProcessingTimeout;
        /// <summary>
        /// X3处理超时时间.
        /// </summary>
        [Category("X3 Engine")]
        [Description("超时时间[ms]")]
        public int X3ProcessingTimeout
        {
            get { return _X3ProcessingTimeout; }
            set { _X3ProcessingTimeout = value; }
        }

        private int _X3ProcessingLevel;
        /// <summary>
        /// X3解码等级.
        /// </summary>
        [Category("X3 Engine")]
        [Description("解码级别")]
        public int X3ProcessingLevel
        {
            get { return _X3ProcessingLevel; }
            set { _X3ProcessingLevel = value; }
        }

        // X5

        private Boolean _X5Enable = true;
        /// <summary>
        /// 启用状态.
        /// </summary>
        [Description("启用状态")]
        [Category("X5 Engine")]
        public Boolean X5Enable
        {
            get { return _X5Enable; }
            set { _X5Enable = value; }
        }

        private int _X5ProcessingTimeout;
        /// <summary>
        /// X5解码超时时间.
        /// </summary>
        [Description("超时时间[ms]")]
        [Category("X5 Engine")]
        public int X5ProcessingTimeout
        {
            get { return _X5ProcessingTimeout; }
            set { _X5ProcessingTimeout = value; }
        }

        private int _X5ProcessingLevel;
        /// <summary>
        /// X5解码等级.
        /// </summary>
        [Category("X5 Engine")]
        [Description("解码级别")]
        public int X5ProcessingLevel
        {
            get { return _X5ProcessingLevel; }
            set { _X5ProcessingLevel = value; }
        }

        /// <summary>
        /// Only X5 and X6 carry a minimum contrast; X3 has no such setting.
        /// </summary>
        private int _X5Contrast_min;
        /// <summary>
        /// X5对比度.
        /// </summary>
        [Description("对比度")]
        [Category("X5 Engine")]
        public int X5Contrast_min
        {
            get { return _X5Contrast_min; }
            set { _X5Contrast_min = value; }
        }


        // X6

        private Boolean _X6Enable = true;
        /// <summary>
        /// 启用状态.
        /// </summary>
        [Description("启用状态")]
        [Category("X6 Engine")]
        public Boolean X6Enable
        {
            get { return _X6Enable; }
            set { _X6Enable = value; }
        }

        private int _X6ProcessingTimeout;
        /// <summary>
        /// X6解码超时时间.
        /// </summary>
        [Description("超时时间[ms]")]
        [Category("X6 Engine")]
        public int X6ProcessingTimeout
        {
            get { return _X6ProcessingTimeout; }
            set { _X6ProcessingTimeout = value; }
        }

        private int _X6ProcessingLevel;
        /// <summary>
        /// X6解码等级.
        /// </summary>
        [Description("解码级别")]
        [Category("X6 Engine")]
        public int X6ProcessingLevel
        {
            get { return _X6ProcessingLevel; }
            set { _X6ProcessingLevel = value; }
        }

        /// <summary>
        /// Has the same shape as X5Contrast_min but is kept separately, so changing one engine's
        /// contrast leaves the other's unchanged.
        /// </summary>
        private int _X6Contrast_min;
        /// <summary>
        /// X6对比度.
        /// </summary>
        [Category("X6 Engine")]
        [Description("对比度")]
        public int X6Contrast_min
        {
            get { return _X6Contrast_min; }
            set { _X6Contrast_min = value; }
        }
    }
}

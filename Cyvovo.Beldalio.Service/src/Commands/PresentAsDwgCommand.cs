/*
 * Serializes a GET_CURRENT_MAP_AS_DWG request whose subcommand byte selects one of five
 * operations. Encode writes the base header, the subcommand byte, the task Guid as a string and
 * the two file names. It then writes eight drawing-style values, but only when the subcommand is
 * SCM_GET_DWG. After that come the segment count, step, tessellation, unit and finally the
 * embedded result. Decode reads the same sequence and branches on the subcommand byte it has just
 * read.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing;

using Cyvovo.Beldalio.Service.Streaming;

namespace Cyvovo.Beldalio.Service.Commands
{
    // Change from 1.* to 2.0
    //  - Multi-subcommand
    //  - Added handling of field code, name schema and layer property
    [ComVisible(false)]
    public class PresentAsDwgCommand : BeldalioCommandBase
    {
        /// <summary>
        /// Subcommand codes. Only SCM_GET_DWG changes the encoding; the others share the shorter
        /// layout without the style block.
        /// </summary>
        public const byte SCM_GET_DWG = 0x00;
        public const byte SCM_GET_DRAWING_INFO = 0x01;
        public const byte SCM_SET_DRAWING_INFO = 0x02;
        public const byte SCM_EXTRACT_XLSX = 0x03;
        public const byte SCM_EXPORT_TO_XLSX = 0x04;

        /// <summary>
        /// Prefix option values. PrefixOption is a plain int and nothing here checks it against
        /// these constants, so any int is written and read back unchanged.
        /// </summary>
        public const int NO_PREFIX = 0x00;
        public const int OBJECT_GROUP_TYPE_NAME = 0x01;
        public const int OBJECT_TYPE_NAME = 0x02;
        public const int OBJECT_USE_ALL = 0x03;

        public override void Invoke(ICommandInvokerStrategy invokerStrategy)
        {
            invokerStrategy.Invoke(this);
        }

        private PresentAsDwgCommandResult m_result = new PresentAsDwgCommandResult();
        public override ICommandResult Result
        {
            get
            {
                return m_result;
            }
        }

        private Guid m_taskGuid = Guid.Empty;
        private String m_fileName;
        private String m_layerTableFilename;
        /// <summary>
        /// Defaults to SCM_GET_DWG, so a new command encodes the full layout including the style
        /// block.
        /// </summary>
        private byte m_subCommand = SCM_GET_DWG;
        private bool m_drawIn3D;
        private bool m_useGlobalColor;
        /// <summary>
        /// Defaults to Color.Empty; only its 32-bit ARGB value is transmitted.
        /// </summary>
        private Color m_globalColor;
        private bool m_useByLayerColor;
        private String m_nameSchame;
        private int m_prefixOption;
        private bool m_useGeometryTypeAsSuffix;
        private bool m_useFieldCodeAsLayer = false;
        private UInt32 m_numSeg;
        private UInt32 m_tessellation;
        private double m_step;

        /// <summary>
        /// Written for every subcommand; it stays 6 unless a caller sets Unit.
        /// </summary>
        private int m_unit = 6;

        public override CommandIds CommandId
        {
            get
            {
                return CommandIds.GET_CURRENT_MAP_AS_DWG;
            }
        }

        public override void Encode(BinaryStream stream)
        {
            base.Encode(stream);

            stream.Write(m_subCommand);
            stream.Write(m_taskGuid.ToString());
            stream.Write(this.m_fileName);
            stream.Write(this.m_layerTableFilename);
            // The style block is drawIn3D, useGlobalColor, the color as an ARGB int,
            // useByLayerColor, prefix option, geometry-suffix flag, name schema and
            // field-code-as-layer. For another subcommand, such as SCM_EXTRACT_XLSX, the stream
            // goes straight from the layer table file name to the segment count.
            if (m_subCommand == SCM_GET_DWG)
            {
                stream.Write(m_drawIn3D);
                stream.Write(m_useGlobalColor);
                // ToArgb packs alpha, red, green and blue into one int. Decode rebuilds the color
                // with Color.FromArgb, which keeps the channels but not a known-color name.
                stream.Write(m_globalColor.ToArgb());
                stream.Write(m_useByLayerColor);
                stream.Write(m_prefixOption);
                stream.Write(m_useGeometryTypeAsSuffix);
                stream.Write(m_nameSchame);
                stream.Write(m_useFieldCodeAsLayer);
            }
            // These four values follow for every subcommand in the order segment count, step,
            // tessellation, unit. That order differs from the field order, and Decode must keep
            // this exact sequence.
            stream.Write(m_numSeg);
            stream.Write(m_step);
            stream.Write(m_tessellation);
            stream.Write(m_unit);

            m_result.Encode(stream);
        }

        public override void Decode(BinaryStream stream)
        {
            base.Decode(stream);

            // The subcommand is read first because the branch below needs it to know whether the
            // style block is present.
            stream.Read(out m_subCommand);
            string tempTaskGuid;
            stream.Read(out tempTaskGuid);
            // Throws FormatException if the transmitted text is not a Guid string.
            m_taskGuid = new Guid(tempTaskGuid);
            stream.Read(out m_fileName);
            stream.Read(out m_layerTableFilename);
            // For any other subcommand the style fields are not read, so they keep their previous
            // values, such as the defaults from construction.
            if (m_subCommand == SCM_GET_DWG)
            {
                stream.Read(out m_drawIn3D);
                stream.Read(out m_useGlobalColor);
                int tempColor = 0;
                stream.Read(out tempColor);
                m_globalColor = Color.FromArgb(tempColor);
                stream.Read(out m_useByLayerColor);
                stream.Read(out m_prefixOption);
                stream.Read(out m_useGeometryTypeAsSuffix);
                stream.Read(out m_nameSchame);
                stream.Read(out m_useFieldCodeAsLayer);
            }
            stream.Read(out m_numSeg);
            stream.Read(out m_step);
            stream.Read(out m_tessellation);
            stream.Read(out m_unit);

            m_result.Decode(stream);
        }

        public byte SubCommandId
        {
            get { return m_subCommand; }
            set { m_subCommand = value; }
        }

        public Guid TaskGUID
        {
            get { return m_taskGuid; }
            set { m_taskGuid = value; }
        }

        public String FileName
        {
            get { return this.m_fileName; }
            set { this.m_fileName = value; }
        }

        public String LayerTableFileName
        {
            get { return this.m_layerTableFilename; }
            set { this.m_layerTableFilename = value; }
        }

        public bool DrawIn3D
        {
            get { return this.m_drawIn3D; }
            set { this.m_drawIn3D = value; }
        }

        public bool UseGlobalColor
        {
            get { return this.m_useGlobalColor; }
            set { this.m_useGlobalColor = value; }
        }

        public Color GlobalColor
        {
            get { return this.m_globalColor; }
            set { this.m_globalColor = value; }
        }

        public bool UseByLayerColor
        {
            get { return this.m_useByLayerColor; }
            set { this.m_useByLayerColor = value; }
        }

        public int PrefixOption
        {
            get { return this.m_prefixOption; }
            set { this.m_prefixOption = value; }
        }

        public bool UseGeometryTypeAsSuffix
        {
            get { return this.m_useGeometryTypeAsSuffix; }
            set { this.m_useGeometryTypeAsSuffix = value; }
        }

        public String NameSchame
        {
            get { return this.m_nameSchame; }
            set { this.m_nameSchame = value; }
        }

        public bool UseFieldCodeAsLayer
        {
            get { return this.m_useFieldCodeAsLayer; }
            set { this.m_useFieldCodeAsLayer = value; }
        }

        public UInt32 NumSeg
        {
            get { return this.m_numSeg; }
            set { this.m_numSeg = value; }
        }

        public UInt32 Tessellation
        {
            get { return this.m_tessellation; }
            set { this.m_tessellation = value; }
        }

        public double Step
        {
            get { return this.m_step; }
            set { this.m_step = value; }
        }

        public int Unit
        {
            get { return this.m_unit; }
            set { this.m_unit = value; }
        }

        /// <summary>
        /// Reports 2.0 through the base Version property for this layout.
        /// </summary>
        public override Version Version => new Version(2, 0);
    }
}

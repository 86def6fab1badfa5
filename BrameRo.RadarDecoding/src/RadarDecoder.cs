using System;
using System.Collections.Generic;
using System.IO;
using BrameRo.RadarDecoding.ShapeFileFormatters;
using BrameRo.RadarDecoding.ShapeFileFormatters.Elements;

namespace BrameRo.RadarDecoding
{
    public class RadarDecoder
    {
        public static event EventHandler ReportProgress;

        /// <summary>
        /// Maps each supported product code to its filler type. Adding a product needs an entry
        /// here and a case in the switch in DecodeProduct; otherwise pi stays null and setting
        /// pi.Message throws.
        /// </summary>
        static Dictionary<ProductType, Type> productFillers;

        static RadarDecoder()
        {
            productFillers = new Dictionary<ProductType, Type>();
            productFillers.Add(ProductType.P19, typeof(P19Filler)); //Reflectivity
            productFillers.Add(ProductType.P94, typeof(P94Filler)); //Base Reflectivity
        }

        public static RadarProduct DecodeProduct(Stream stream, bool onlyHeader)
        {
            RadarBinaryReader reader = new RadarBinaryReader(stream);
            // The header must be read in this order: 30 message characters, then the big-endian
            // 16-bit product code. The filler continues reading from the position this leaves.
            var message = new string(reader.ReadChars(30));
            var productDescription = (ProductType)reader.ReadInt16BigEndians();

            if (!productFillers.ContainsKey(productDescription))
                throw new NotSupportedException();

            var productFiller = (Filler)Activator.CreateInstance(productFillers[productDescription]);
            // Filler progress is forwarded through the static ReportProgress event, so every
            // subscriber sees progress from every decode.
            productFiller.ReportProgress += filler_ReportProgress;

            RadarProduct.Information pi = null;
            switch (productDescription)
            {
                case ProductType.P19:
                    pi = new RadarProduct.P19Information();
                    break;
                case ProductType.P94:
                    pi = new RadarProduct.P94Information();
                    break;
            }

            pi.Message = message;
            pi.Type = productDescription;
            var rp = new RadarProduct();
            rp.Info = pi;
            // With onlyHeader true, the filler is asked to read only the header. DecodeInformation
            // relies on this.
            productFiller.Fill(reader, rp, onlyHeader);
            return rp;
        }

        static void filler_ReportProgress(object sender, EventArgs e)
        {
            if (ReportProgress != null)
            {
                ReportProgress(sender, e);
            }
        }

        public static RadarProduct.Information DecodeInformation(Stream stream)
        {
            return DecodeProduct(stream, true).Info;
        }


        public static RadarProduct DecodeAndSave(Stream stream, string fileName, OutputType type, int maxNumberOfBins)
        {
            var radarProduct = DecodeProduct(stream, false);
            switch (type)
            {
                case OutputType.ShapeFile:
                    radarProduct.SaveShapeFile(fileName, maxNumberOfBins);
                    break;
                case OutputType.Csv:
                    radarProduct.SaveCSV(fileName, maxNumberOfBins);
                    break;
                case OutputType.None:
                    break;
                default:
                    break;
            }
            return radarProduct;
        }

        public static RadarProduct DecodeAndSave(Stream stream, string fileName, OutputType type)
        {
            // Int32.MaxValue means no limit on the number of bins written per radial.
            return DecodeAndSave(stream, fileName, type, Int32.MaxValue);
        }

    }

}

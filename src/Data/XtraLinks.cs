/*
 * Exposes a list of SitemapItem objects to a DevExpress grid through IXtraList, using
 * SitemapItem's properties as columns. The constructor caches the column positions of four known
 * properties so that GetRowValue can answer by index. SetRowValue converts the incoming value to
 * the column's property type and writes it through the property descriptor.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DevExpress.Data;

namespace Dordetro.SitemapGen.Data
{
    public class XtraLinks : ArrayList, IXtraList
    {
        private int _UrlIndex;
        private int _PriorityIndex;
        private int _ChangeFrequencyIndex;
        private int _LastModifcationIndex;

        public XtraLinks() : base()
        {
            PropertyDescriptorCollection collection = GetColumns();
            _UrlIndex = collection.IndexOf(collection["Url"]);
            _PriorityIndex = collection.IndexOf(collection["Priority"]);
            _ChangeFrequencyIndex = collection.IndexOf(collection["ChangeFrequency"]);
            _LastModifcationIndex = collection.IndexOf(collection["LastModifcation"]);
        }

        public PropertyDescriptorCollection GetColumns()
        {
            return TypeDescriptor.GetProperties(typeof(SitemapItem));
        }

        public object GetRow(int rowIndex)
        {
            return this[rowIndex];
        }

        public object GetRowValue(int rowIndex, int columnIndex)
        {
            SitemapItem item = this[rowIndex] as SitemapItem;
            // Rows that are not SitemapItem objects, and columns other than the four cached ones,
            // read as null.
            if (item == null) return null;
            if (columnIndex == _UrlIndex) return item.Url;
            if (columnIndex == _PriorityIndex) return item.Priority;
            if (columnIndex == _ChangeFrequencyIndex) return item.ChangeFrequency;
            if (columnIndex == _LastModifcationIndex) return item.LastModifcation;

            return null;
        }

        public void SetRowValue(int rowIndex, int columnIndex, object newValue)
        {
            SitemapItem item = this[rowIndex] as SitemapItem;
            if (item == null) return;

            PropertyDescriptorCollection columns = GetColumns();

           TypeConverter converter = columns[columnIndex].Converter;
           Type type = columns[columnIndex].PropertyType;
           // The column's converter is used when it reports that it can convert from the
           // property's own type; otherwise Convert.ChangeType is used, so the string "5" for an
           // int property becomes 5.
           if(converter != null && converter.CanConvertFrom(type))
               newValue = converter.ConvertFrom(newValue);

           else newValue = Convert.ChangeType(newValue, type);

            columns[columnIndex].SetValue(item, newValue);
        }
    }
}

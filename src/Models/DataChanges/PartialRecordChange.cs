/*
 * Pairs a DataAction with a Changes<TModel> payload, set either through the two-argument
 * constructor or afterwards through the properties.
 */
namespace Renlerio.Core.Models.DataChanges
{
    public class PartialRecordChange<TModel> where TModel : class
    {
        public PartialRecordChange() { }

        public PartialRecordChange(DataAction action, Changes<TModel> model)
        {
            this.DataAction = action;
            Model = model;
        }

        public DataAction DataAction { get; set; }

        public Changes<TModel> Model { get; set; }
    }
}

/*
 * Pairs a DataAction with a whole TModel instance, set through the two-argument constructor or
 * afterwards through the properties.
 */
namespace Renlerio.Core.Models.DataChanges
{
    public class RecordChange<TModel> where TModel : class
    {
        public RecordChange() { }

        public RecordChange(DataAction action, TModel model)
        {
            this.DataAction = action;
            Model = model;
        }

        public DataAction DataAction { get; set; }

        public TModel Model { get; set; }
    }
}

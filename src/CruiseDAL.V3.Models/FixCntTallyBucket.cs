/*
 * One bucket of a TallyPopulation: a Value plus a TreeCount that raises PropertyChanged when set.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CruiseDAL.V3.Models
{
    public partial class FixCntTallyBucket : ObservableObject
    {
        public TallyPopulation Population { get; set; }
        public double Value { get; set; }

        [ObservableProperty]
        private int _treeCount;
    }
}

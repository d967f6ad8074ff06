// Replacement for the Entitas library (entity component system), written from the game's own calls.
using System.Collections.Generic;
using System.Linq;

namespace Entitas
{
    public interface IMatcher
    {
        /// <summary>
        /// Every component index the matcher looks at; the pool re-checks the group when one of
        /// them changes.
        /// </summary>
        int[] indices { get; }

        bool Matches(Entity entity);
    }

    public interface IAllOfMatcher : IMatcher
    {
        INoneOfMatcher NoneOf(params IMatcher[] matchers);
    }

    public interface INoneOfMatcher : IMatcher
    {
    }

    /// <summary>
    /// Accepts entities that have all of one set of components and none of another. Matchers with
    /// the same sets are equal, so a pool hands out one group for them.
    /// </summary>
    public class Matcher : IAllOfMatcher, INoneOfMatcher
    {
        readonly int[] _allOfIndices;
        readonly int[] _noneOfIndices;
        readonly int[] _indices;

        Matcher(int[] allOfIndices, int[] noneOfIndices)
        {
            _allOfIndices = distinctSorted(allOfIndices);
            _noneOfIndices = distinctSorted(noneOfIndices);
            _indices = distinctSorted(_allOfIndices.Concat(_noneOfIndices));
        }

        public int[] indices
        {
            get { return _indices; }
        }

        public static IAllOfMatcher AllOf(params int[] indices)
        {
            return new Matcher(indices, new int[0]);
        }

        /// <summary>
        /// Merges the indices of the given matchers, so AllOf(CoreMatcher.X) equals CoreMatcher.X.
        /// </summary>
        public static IAllOfMatcher AllOf(params IMatcher[] matchers)
        {
            return new Matcher(mergeIndices(matchers), new int[0]);
        }

        public INoneOfMatcher NoneOf(params IMatcher[] matchers)
        {
            return new Matcher(_allOfIndices, _noneOfIndices.Concat(mergeIndices(matchers)).ToArray());
        }

        public bool Matches(Entity entity)
        {
            return entity.HasComponents(_allOfIndices) && !entity.HasAnyComponent(_noneOfIndices);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Matcher;
            return other != null
                && _allOfIndices.SequenceEqual(other._allOfIndices)
                && _noneOfIndices.SequenceEqual(other._noneOfIndices);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            foreach (var index in _allOfIndices)
            {
                hash = hash * 31 + index;
            }
            hash = hash * 31 + 7;
            foreach (var index in _noneOfIndices)
            {
                hash = hash * 31 + index;
            }
            return hash;
        }

        public override string ToString()
        {
            var text = "AllOf(" + string.Join(", ", _allOfIndices) + ")";
            if (_noneOfIndices.Length > 0)
            {
                text += ".NoneOf(" + string.Join(", ", _noneOfIndices) + ")";
            }
            return text;
        }

        static int[] mergeIndices(IMatcher[] matchers)
        {
            return matchers.SelectMany(matcher => matcher.indices).ToArray();
        }

        static int[] distinctSorted(IEnumerable<int> indices)
        {
            return indices.Distinct().OrderBy(index => index).ToArray();
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using ZenreVex.Model;

namespace ZenreVex.Import
{
    /// <summary>
    /// Класс для хранения информации о том, является ли фильтр подфильтром другого фильтра
    /// или другой фильтр является подфильтром этого фильтра.
    /// </summary>
    public class SubfiltersCache
    {
        /// <summary>
        /// Матрица, содержаяя true, если фильтр с данным индексом является
        /// подфильтром фильтра с другим указанным индексом
        /// </summary>
        private readonly bool[][] _parentChildMatrix;

        /// <summary>
        /// Матрица, содержащая true, если для подфильтра с указанным в матрице индексом
        /// необходимо использовать запись раздачи для проверки его на обновление.
        /// </summary>
        private readonly bool[][] _hitCaseForChildRequired;

        /// <summary>
        /// Число parent-фильтров для фильтра с указанным индексом.
        /// </summary>
        private readonly int[] _parentFiltersCount;
        
        /// <summary>
        /// Число child-фильтров для фильтра с указанным индексом.
        /// </summary>
        private readonly int[] _childFiltersCount;

        /// <summary>
        /// Maps each filter to its row and column in the matrices. A filter that appears twice in
        /// the list makes Add throw in the constructor, and any filter not passed to the
        /// constructor makes the lookups throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<Filter, int> _filterIndices = new Dictionary<Filter, int>();

        /// <summary>
        /// Создает новый экземпляр класса <see cref="SubfiltersCache"/>
        /// </summary>
        /// <param name="filters">Список фильтров для которых нужно составить матрицы child-parent</param>
        public SubfiltersCache(List<Filter> filters)
        {
            // Every filter is prepared before any pair is compared, because IsSubfilter runs on
            // both sides of each pair. The preparation runs in parallel, so it must not depend on
            // the other filters.
            filters.AsParallel().ForAll(x => x.PrepareToSubfilterChecking());
            _parentChildMatrix = new bool[filters.Count][];
            for (int i = 0; i < filters.Count; i++)
                _parentChildMatrix[i] = new bool[filters.Count];

            _hitCaseForChildRequired = new bool[filters.Count][];
            for (int i = 0; i < filters.Count; i++)
                _hitCaseForChildRequired[i] = new bool[filters.Count];

            _parentFiltersCount = new int[filters.Count];
            _childFiltersCount = new int[filters.Count];

            for (int i = 0; i < filters.Count; i++)
            {
                _filterIndices.Add(filters[i], i);
                // Each unordered pair is visited only once, and a filter is never compared with
                // itself. Because of that, the diagonal of both matrices stays false.
                for(int j = i + 1; j < filters.Count; j++)
                {
                    // The reverse direction is checked only when this one fails. If two filters
                    // are subfilters of each other, only [i][j] is set, so the earlier filter in
                    // the list becomes the child.
                    if (filters[i].IsSubfilter(filters[j], out bool requiresHitCase))
                    {
                        _parentChildMatrix[i][j] = true;
                        if (requiresHitCase)
                        {
                            _hitCaseForChildRequired[i][j] = true;
                        }
                        // Row index i is the child, so it gains one parent, and j gains one child.
                        // For example, if filter 0 is a subfilter of both 1 and 2, then the parent
                        // count of 0 is 2 and the child counts of 1 and 2 are each 1.
                        _parentFiltersCount[i]++;
                        _childFiltersCount[j]++;
                    }
                    else if (filters[j].IsSubfilter(filters[i], out requiresHitCase))
                    {
                        _parentChildMatrix[j][i] = true;
                        if (requiresHitCase)
                        {
                            _hitCaseForChildRequired[j][i] = true;
                        }

                        _parentFiltersCount[j]++;
                        _childFiltersCount[i]++;
                    }
                }
            }
        }

        /// <summary>
        /// Возвращает индекс фильтра в матрице child-parent
        /// </summary>
        /// <param name="filter">фильтр</param>
        /// <returns>индекс заданного фильтра в матрице</returns>
        private int FilterIndex(Filter filter) => 
            _filterIndices[filter];

        /// <summary>
        /// Возвращает true, если указанный фильтр является subfilter другого указанного фильтра.
        /// </summary>
        /// <param name="filter1">фильтр для сравнения</param>
        /// <param name="filter2">фильтр для сравнения</param>
        /// <returns>True, если фильтры являются subfilter друг для друга</returns>
        public bool IsSubFilter(Filter filter1, Filter filter2)
        {
            return _parentChildMatrix[FilterIndex(filter1)][FilterIndex(filter2)];
        }

        /// <summary>
        /// Возвращает true, если для проверки фильтра на обновление необходимо изучать запись
        /// раздачи (HandHistory.HitCase).
        /// filter1 - является ли подфильтром filter2, но при этом для проверки данного фильтра
        /// на обновление необходимо знать, попало ли в какие-то sidepots hero hand-группы, указанной
        /// в фильтре
        /// </summary>
        /// <param name="filter1">фильтр для сравнения</param>
        /// <param name="filter2">фильтр для сравнения</param>
        /// <returns>True, если для проверки необходима запись раздачи</returns>
        public bool RequiresHitCase(Filter filter1, Filter filter2)
        {
            return _hitCaseForChildRequired[FilterIndex(filter1)][FilterIndex(filter2)];
        }

        /// <summary>
        /// Возвращает true, если указанный фильтр является subfilter другого указанного фильтра.
        /// </summary>
        /// <param name="filter1">фильтр для сравнения</param>
        /// <param name="filter2">фильтр для сравнения</param>
        /// <returns>True, если фильтры являются subfilter друг для друга</returns>
        public bool IsSubFilter(Filter filter1, Filter filter2, out bool requiresHitCase)
        {
            // Argument order matters here. filter1 is the row (child) and filter2 is the column
            // (parent), so swapping them asks the reverse question.
            int index1 = FilterIndex(filter1);
            int index2 = FilterIndex(filter2);
            var result = _parentChildMatrix[index1][index2];
            // The hit-case flag is set only together with the subfilter flag. The extra && keeps
            // the out value false whenever the pair is not a subfilter.
            requiresHitCase = _hitCaseForChildRequired[index1][index2] && result;
            return result;
        }

        /// <summary>
        /// Возвращает число parent-фильтров для фильтра.
        /// </summary>
        /// <param name="filter">фильтр</param>
        /// <returns>число parent-фильтров</returns>
        public int ParentFiltersCount(Filter filter)
        {
            return _parentFiltersCount[FilterIndex(filter)];
        }
        
        /// <summary>
        /// Возвращает число child-фильтров для фильтра.
        /// </summary>
        /// <param name="filter">фильтр</param>
        /// <returns>число child-фильтров</returns>
        public int ChildFiltersCount(Filter filter)
        {
            return _childFiltersCount[FilterIndex(filter)];
        }
    }
}

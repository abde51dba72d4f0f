// Stands in for ABP's Volo.Abp.Ddd.Application.Contracts DTO base types (package not served here).
namespace Volo.Abp.Application.Dtos;

public class EntityDto<TKey>
{
    public TKey Id { get; set; }
}

public class ListResultDto<T>
{
    public ListResultDto(IReadOnlyList<T> items)
    {
        Items = items;
    }

    public IReadOnlyList<T> Items { get; set; }
}

public class PagedResultDto<T> : ListResultDto<T>
{
    public PagedResultDto(long totalCount, IReadOnlyList<T> items) : base(items)
    {
        TotalCount = totalCount;
    }

    public long TotalCount { get; set; }
}

public class PagedAndSortedResultRequestDto
{
    public int SkipCount { get; set; }
    /// <summary>
    /// Unlike ABP, a count above its maximum is not rejected here.
    /// </summary>
    public int MaxResultCount { get; set; } = 10;
    public string Sorting { get; set; }
}

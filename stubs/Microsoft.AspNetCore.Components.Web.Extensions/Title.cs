// Stand-in for the unserved package Microsoft.AspNetCore.Components.Web.Extensions: its Title
// component hands the text on to the framework's PageTitle.
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Microsoft.AspNetCore.Components.Web.Extensions.Head;

public class Title : ComponentBase
{
    [Parameter]
    public string value { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, nameof(PageTitle.ChildContent), (RenderFragment)(title => title.AddContent(0, value)));
        builder.CloseComponent();
    }
}

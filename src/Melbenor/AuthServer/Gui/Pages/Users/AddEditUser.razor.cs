/*
 * Creates or edits a user through a Blazor page whose UI is built directly with render-tree calls.
 * On initialization the route GUID picks the mode: an empty or unparsable value loads a blank
 * model, and any other value loads that user. An EditContext is then built whose validation event
 * adds password and claim checks on top of data-annotation rules. A valid submit runs SaveUser,
 * which rechecks claims and asks the service whether the email is taken, then calls add or update
 * and returns to the user list. UserId is the mode flag throughout: it sets the title, the
 * password fields and checks, and which service call runs.
 */
using System.Linq.Expressions;
using Melbenor.AuthServer.Gui.Common;
using Melbenor.AuthServer.Gui.Services;
using Melbenor.AuthServer.Gui.ViewModels.User;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Extensions.Head;
using Melbenor.Web.Common.AuthClient;

namespace Melbenor.AuthServer.Gui.Pages.Users;

[Route("/users/addeditUser/{UserGuidStr}")]
public class AddEditUser : PageBase
{
    /// <summary>
    /// Created together with messageStore in OnInitializedAsync, and only once a model has loaded;
    /// messages put in the store show in ValidationMessage components bound to the same fields of
    /// this context.
    /// </summary>
    EditContext editContext;
    ValidationMessageStore messageStore;

    /// <summary>
    /// Claim type a user may hold at most once; MoreSupportClaims compares against it with exact
    /// string equality.
    /// </summary>
    private readonly string supportClaimType = "Support";

    [Inject]
    NavigationManager NavManager { get; set; }

    [Inject]
    IUserService UserService { get; set; }
    
    [Parameter]
    public string UserGuidStr { get; set; }

    /// <summary>
    /// Guid.Empty means add mode, both for rendering and for choosing AddUser or UpdateUser.
    /// </summary>
    public Guid UserId { get; set; }
    
    public UserVM ViewModel { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // TryParse leaves userId as Guid.Empty when parsing fails, so a malformed route value is
        // treated exactly like a request to add a new user.
        Guid.TryParse(UserGuidStr, out Guid userId);
        UserId = userId;
        if (userId == Guid.Empty) {
            ViewModel = await UserService.GetNewUserAsync();
            // Returning here leaves ViewModel null and editContext unset, so BuildRenderTree keeps
            // showing the loading placeholder instead of the form.
            if (ViewModel == null) {
                ShowMessage(L[StringKeys.CannotCreateUser], L[StringKeys.CannotGetDataFromServer], true);
                return;
            }
        }
        else {
            ViewModel = await UserService.GetUserAsync(UserId);
            if (ViewModel == null) {
                ShowMessage(L[StringKeys.CannotEditUser], L[StringKeys.CannotGetDataFromServer], true);
                return;
            }
        }

        // The context must exist before the first render with a model, because the EditForm is
        // given this instance and the handler below feeds its validation.
        editContext = new EditContext(ViewModel);
        editContext.OnValidationRequested += HandleValidationRequested;
        messageStore = new ValidationMessageStore(editContext);
    }

    void HandleValidationRequested(object sender, ValidationRequestedEventArgs args)
    {
        // Clearing first drops the messages of the previous attempt, so only problems with the
        // current values are shown.
        messageStore?.Clear();
        if (UserId == Guid.Empty)
        {
            if (String.IsNullOrWhiteSpace(ViewModel.Password))
            {
                messageStore?.Add(() => ViewModel.Password, L[StringKeys.PasswordCannotBeEmpty]);
            }
            
            if (String.IsNullOrWhiteSpace(ViewModel.RepeatPassword))
            {
                messageStore?.Add(() => ViewModel.RepeatPassword, L[StringKeys.RepeatPasswordCannotBeEmpty]);
            }

            // A mismatch such as "abc" against "abd" adds a second message to the Password field,
            // alongside any empty-field message.
            if (ViewModel.Password != ViewModel.RepeatPassword)
            {
                messageStore?.Add(() => ViewModel.Password, L[StringKeys.PasswordsMustBeTheSame]);
            }
        }

        // The claim checks apply in both add and edit mode; any message added here makes the form
        // invalid, so OnValidSubmit and SaveUser are not called.
        if (HasEmptyClaims())
        {
            messageStore?.Add(() => ViewModel.Claims, L[StringKeys.NoneUsersClaimsCanBeEmpty]);
        }

        if (MoreSupportClaims())
        {
            messageStore?.Add(() => ViewModel.Claims, L[StringKeys.UserMayBeAssignedOneSupportClaim]);
        }

        if (HasDuplicatedClaims())
        {
            messageStore?.Add(() => ViewModel.Claims, L[StringKeys.SomeUserClaimsAreDuplicated]);
        }
    }

    /// <summary>
    /// Reached only through the EditForm's OnValidSubmit, after HandleValidationRequested and data
    /// annotations have passed. The catch covers exceptions from AddUser or UpdateUser that those
    /// methods do not handle themselves.
    /// </summary>
    async Task SaveUser()
    {
        if (!await ValidateUser())
        {
            return;
        }

        try
        {
            if (UserId == Guid.Empty)
            {
                await AddUser();
            }
            else
            {
                await UpdateUser();
            }
        }
        catch
        {
            ShowInternalErrorMessage();
        }
        
    }

    /// <summary>
    /// Navigates back only on success; a false result or an API validation problem shows a message
    /// and keeps the entered data on the page.
    /// </summary>
    async Task AddUser()
    {
        try {

            if (!await UserService.AddUserAsync(ViewModel))
            {
                ShowMessage(L[StringKeys.AddUserFailed], L[StringKeys.ErrorWhileAddingNewUser], true);
                return;
            }

            BackToList();
            
        } catch(ApiException<ValidationProblemDetails> e) {
            
            ShowValidationErrMessage(e, L[StringKeys.AddUserFailed]);
        }
    }
    
    /// <summary>
    /// Mirrors AddUser but sends the route's UserId with the model.
    /// </summary>
    async Task UpdateUser()
    {
        try {
            
            if (!await UserService.UpdateUserAsync(UserId, ViewModel))
            {
                ShowMessage(L[StringKeys.SaveUserFailed], L[StringKeys.ErrorWhileSavingUser], true);
                return;
            }

            BackToList();
            
        } catch(ApiException<ValidationProblemDetails> e) {
            
            ShowValidationErrMessage(e, L[StringKeys.SaveUserFailed]);
        }
    }

    async Task<bool> ValidateUser()
    {
        // Repeats two of the claim checks before any server call is made.
        if (HasEmptyClaims() || MoreSupportClaims())
        {
            return false;
        }
        
        // Sends the model's Id together with the email; a true answer stops the save and shows an
        // email-exists message.
        if (await UserService.UserEmailExistAsync(ViewModel.Id, ViewModel.Email))
        {
            ShowMessage(L[StringKeys.SaveUserFailed], L[StringKeys.UserEmailAlreadyExists], true);
            return false;
        }

        return true;
    }

    /// <summary>
    /// True when any row has a blank type or value, such as a row whose selects were never chosen.
    /// </summary>
    bool HasEmptyClaims() => ViewModel.Claims.Any(c => (String.IsNullOrWhiteSpace(c.Type) || String.IsNullOrWhiteSpace(c.Value)));

    /// <summary>
    /// For claim types Support, Support and Admin the count is 2, so this returns true.
    /// </summary>
    bool MoreSupportClaims() => ViewModel.Claims.Count(c => c.Type == supportClaimType) > 1;

    /// <summary>
    /// Each claim is keyed as type, a dot, then value; two Role/Admin claims both give
    /// "Role.Admin", a group of 2, so this returns true.
    /// </summary>
    bool HasDuplicatedClaims() => ViewModel.Claims.GroupBy(c => c.Type + "." + c.Value).Any(g => g.Count ()>1);

    void AddClaim() => ViewModel.Claims.Add(new UserClaimVM());

    void DeleteClaim(Guid claimId)
    {
        // An id that is not found yields -1 and the list is left unchanged.
        int index = ViewModel.Claims.FindIndex(x => x.Id == claimId);
        if (index != -1)
        {
            ViewModel.Claims.RemoveAt(index);
        }
    }

    void BackToList() => NavManager.NavigateTo("/users/users");

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Computed before the loading check so the heading and document title appear while data is
        // still loading.
        string title = UserId == Guid.Empty ? "Add Dorritec Account" : "Edit Dorritec Account";
        builder.OpenComponent<Title>(0);
        builder.AddAttribute(1, "value", title);
        builder.CloseComponent();
        builder.OpenElement(2, "h4");
        builder.AddContent(3, title);
        builder.CloseElement();

        // Returning here keeps the form, which needs editContext, out of the tree until a model
        // exists.
        if (ViewModel == null)
        {
            builder.AddMarkupContent(4, "<p><em>Loading...</em></p>");
            return;
        }

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "container mb-4");
        builder.OpenComponent<EditForm>(7);
        builder.AddAttribute(8, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, SaveUser));
        builder.AddAttribute(9, "EditContext", editContext);
        // The fragment ignores its context argument and renders RenderForm, which reads the page's
        // ViewModel directly.
        builder.AddAttribute(10, "ChildContent", (RenderFragment<EditContext>)(context => RenderForm));
        builder.CloseComponent();
        builder.CloseElement();
    }

    void RenderForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();

        // Each field binds through a Value, ValueChanged and ValueExpression triple; the
        // expression names the field that validation messages attach to.
        RenderTextField(builder, 1, "First name", ViewModel.FirstName, value => ViewModel.FirstName = value, () => ViewModel.FirstName);
        RenderTextField(builder, 2, "Last name", ViewModel.LastName, value => ViewModel.LastName = value, () => ViewModel.LastName);
        RenderTextField(builder, 3, "Email", ViewModel.Email, value => ViewModel.Email = value, () => ViewModel.Email);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "form-group");
        builder.AddMarkupContent(6, RequiredLabel("Company"));
        // Company options use the company Id as the option value and its Name as the visible text.
        RenderSelect(builder, 7, "col-sm-6 form-control", null, ViewModel.SelectedCompanyId,
            value => ViewModel.SelectedCompanyId = value, () => ViewModel.SelectedCompanyId,
            ViewModel.AllCompanies.Select(company => ((object)company.Id, company.Name)));
        RenderValidationMessage(builder, 8, () => ViewModel.SelectedCompanyId);
        builder.CloseElement();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "form-group");
        builder.AddMarkupContent(12, "<label class=\"font-weight-bold\">Claims</label>\n");
        builder.OpenElement(13, "div");
        builder.AddAttribute(14, "class", "btn btn-outline-secondary ml-2");
        builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddClaim));
        builder.AddContent(16, "Add new claim");
        builder.CloseElement();
        RenderValidationMessage(builder, 17, () => ViewModel.Claims);
        builder.CloseElement();

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "form-group");
        builder.OpenElement(22, "table");
        builder.AddAttribute(23, "class", "claims-table");
        builder.OpenElement(24, "tbody");
        // The same sequence numbers repeat for every claim, so rows are matched by position when
        // the form re-renders.
        foreach (UserClaimVM claim in ViewModel.Claims)
        {
            builder.OpenElement(25, "tr");

            builder.OpenElement(26, "td");
            // Changing the type also clears the value, because the second select's options come
            // from ClaimValues for the chosen type.
            RenderSelect(builder, 27, "form-control", "width: 95%", claim.Type,
                value => { claim.Type = value; claim.Value = null; }, () => claim.Type,
                ViewModel.ClaimTypes.Select(type => ((object)type, type)));
            builder.CloseElement();

            builder.OpenElement(28, "td");
            RenderSelect(builder, 29, "form-control", "width: 95%", claim.Value,
                value => claim.Value = value, () => claim.Value,
                ViewModel.ClaimValues(claim.Type).Select(value => ((object)value, value)));
            builder.CloseElement();

            builder.OpenElement(30, "td");
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "btn btn-outline-danger");
            // The lambda captures this iteration's claim, so each Delete button removes its own
            // row by Id.
            builder.AddAttribute(33, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteClaim(claim.Id)));
            builder.AddContent(34, "Delete");
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Password fields render only in add mode, matching the password checks in
        // HandleValidationRequested.
        if (UserId == Guid.Empty)
        {
            RenderTextField(builder, 40, "Password", ViewModel.Password, value => ViewModel.Password = value, () => ViewModel.Password, "password");
            RenderTextField(builder, 41, "Repeat Password", ViewModel.RepeatPassword, value => ViewModel.RepeatPassword = value, () => ViewModel.RepeatPassword, "password");
        }

        builder.OpenElement(50, "div");
        builder.AddMarkupContent(51, "<button type=\"submit\" class=\"btn btn-secondary\">Save</button>\n");
        builder.OpenElement(52, "button");
        builder.AddAttribute(53, "type", "button");
        builder.AddAttribute(54, "class", "btn btn-secondary");
        builder.AddAttribute(55, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BackToList));
        builder.AddContent(56, "Cancel");
        builder.CloseElement();
        builder.CloseElement();
    }

    void RenderTextField(RenderTreeBuilder builder, int sequence, string label, string value,
        Action<string> setValue, Expression<Func<string>> valueExpression, string inputType = null)
    {
        // The region gives the helper its own sequence numbering, so its fixed numbers 0 to 9
        // cannot clash with the caller's; the caller's number keeps each call site distinct.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "form-group");
        builder.AddMarkupContent(2, RequiredLabel(label));
        builder.OpenComponent<InputText>(3);
        // The type attribute is added only when given, so plain text fields use the input's
        // default type.
        if (inputType != null)
        {
            builder.AddAttribute(4, "type", inputType);
        }
        builder.AddAttribute(5, "class", "col-sm-6 form-control");
        builder.AddAttribute(6, "Value", value);
        builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddAttribute(8, "ValueExpression", valueExpression);
        builder.CloseComponent();
        RenderValidationMessage(builder, 9, valueExpression);
        builder.CloseElement();
        builder.CloseRegion();
    }

    void RenderSelect(RenderTreeBuilder builder, int sequence, string cssClass, string style, string value,
        Action<string> setValue, Expression<Func<string>> valueExpression, IEnumerable<(object Value, string Text)> options)
    {
        // Wrapped in a region for the same reason as RenderTextField, so one helper can serve the
        // company select and both claim selects.
        builder.OpenRegion(sequence);
        builder.OpenComponent<InputSelect<string>>(0);
        builder.AddAttribute(1, "class", cssClass);
        if (style != null)
        {
            builder.AddAttribute(2, "style", style);
        }
        builder.AddAttribute(3, "Value", value);
        builder.AddAttribute(4, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddAttribute(5, "ValueExpression", valueExpression);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(optionsBuilder =>
        {
            // The hidden, disabled empty option is what shows while the bound value is null, and
            // it cannot be picked from the list.
            optionsBuilder.AddMarkupContent(0, "<option value selected disabled hidden></option>");
            foreach (var option in options)
            {
                optionsBuilder.OpenElement(1, "option");
                optionsBuilder.AddAttribute(2, "value", option.Value);
                optionsBuilder.AddContent(3, option.Text);
                optionsBuilder.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Generic so one helper serves string fields and the Claims list; the component shows all
    /// messages for the named field, including those added to messageStore.
    /// </summary>
    void RenderValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> forExpression)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<ValidationMessage<TValue>>(0);
        builder.AddAttribute(1, "For", forExpression);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Returns raw HTML that is inserted with AddMarkupContent; the text sits in a div with the
    /// "required" class.
    /// </summary>
    static string RequiredLabel(string label) =>
        $"<label class=\"d-flex d-inline form-group align-items-center\"><div class=\"required\">{label}</div></label>\n";
}

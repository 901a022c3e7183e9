/*
 * Exercises the user, role and accounting model types with xUnit facts and theories. Small
 * builders create features, tags, field containers and settings, and each test arranges its own
 * objects, calls one model operation and asserts the flags, copies or validation state that
 * result. Accounting settings validate through a nested provider that applies one delegate to
 * every value, which lets a test count how often the model asks for validation. No state is shared
 * between tests.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;

namespace De.Lantavo.Common.Model.Tests
{
    /// <summary>
    /// Jobs C1-C4: users, roles and features, password rules, accounting fields and settings.
    /// </summary>
    public class UserAccountingTests
    {
        #region helpers

        /// <summary>
        /// The key goes through the constructor, while Id and IsActive are set afterwards by the
        /// object initializer.
        /// </summary>
        private static LantavoFeature Feature(int id, string key, bool isActive)
        {
            return new LantavoFeature(key) { Id = id, IsActive = isActive };
        }

        private static LantavoAccountingTag Tag(int id, string displayName)
        {
            return new LantavoAccountingTag { Id = id, DisplayName = displayName };
        }

        /// <summary>
        /// Items are added one by one through AddItem in argument order; with no items the
        /// container holds only its tag.
        /// </summary>
        private static LantavoAccountingFieldContainer Field(LantavoAccountingTag tag, params LantavoAccountingItem[] items)
        {
            var container = new LantavoAccountingFieldContainer(tag);
            foreach (var item in items)
            {
                container.AddItem(item);
            }
            return container;
        }

        private static LantavoAccountingSetting Setting(TestAccountingValidationProvider provider, params (int TagId, string Value)[] values)
        {
            // The provider is attached before any value is added, so the setting's Valid and
            // DisplayName can consult the provider's fields. Values are then added in tuple order.
            var setting = new LantavoAccountingSetting { Providers = new LantavoProviders { AccountingValidationProvider = provider } };
            foreach (var value in values)
            {
                setting.AccountingValues.Add(new LantavoAccountingValue { TagId = value.TagId, Value = value.Value });
            }
            return setting;
        }

        #endregion

        #region jobs

        [Fact]
        public void C1_UserRightsAndCopyModes()
        {
            var operators = new LantavoRole { Id = 1, DisplayName = "Operators" };
            operators.Features.Add(Feature(1, LantavoFeature.MONO_PRINT_KEY, true));
            operators.Features.Add(Feature(2, LantavoFeature.COLOR_PRINT_KEY, false));
            var retired = new LantavoRole { Id = 2, DisplayName = "Retired", IsDeleted = true };
            retired.Features.Add(Feature(3, LantavoFeature.MONO_SCAN_KEY, true));
            // The user belongs to two roles, and the second role is marked deleted.
            var user = new LantavoUser { Id = 7, DisplayName = "jdoe", Password = "test-pw", ServerAuthenticationSecret = new byte[] { 1, 2 } };
            user.Roles.Add(operators);
            user.Roles.Add(retired);

            // Only active features of roles that are not deleted count. MONO_PRINT qualifies;
            // COLOR_PRINT is switched off; MONO_SCAN is active but sits in the deleted role, so it
            // is excluded here and below.
            Assert.Equal(new[] { LantavoFeature.MONO_PRINT_KEY }, user.GetActiveFeatureKeys());
            Assert.False(user.IsKeyActive(LantavoFeature.MONO_SCAN_KEY));

            // The rights depend on the display name alone. The administrator name blocks renaming
            // and role changes but still allows a password change, while an ordinary user may
            // rename.
            var administrator = new LantavoUser { DisplayName = LantavoUser.ADMINISTRATOR_DISPLAY_NAME };
            Assert.False(administrator.AllowRename);
            Assert.False(administrator.AllowChangeRoles);
            Assert.True(administrator.AllowChangePassword);
            Assert.True(user.AllowRename);

            // Partial: everything but the roles; Full: the roles too.
            var partial = new LantavoUser();
            partial.CopyContentFrom(user, LantavoFullPartialMode.Partial);
            Assert.Empty(partial.Roles);
            // Unlike the accounting item's partial copy tested below, a user's partial copy keeps
            // the server authentication secret.
            Assert.Equal(new byte[] { 1, 2 }, partial.ServerAuthenticationSecret);
            Assert.True(partial.ContentEquals(user, LantavoFullPartialMode.Partial));
            // A full comparison includes the roles, so the role-less partial copy differs from the
            // source.
            Assert.False(partial.ContentEquals(user, LantavoFullPartialMode.Full));

            var full = new LantavoUser();
            full.CopyContentFrom(user, LantavoFullPartialMode.Full);
            // A full copy yields the same role instances in their original order, the deleted role
            // included.
            Assert.Equal(new[] { operators, retired }, full.Roles);
        }

        /// <summary>
        /// The two types share most rules but differ on the empty string: a user rejects it and an
        /// accounting item accepts it. A whitespace-only password fails for both, and a non-empty
        /// one passes for both.
        /// </summary>
        [Theory]
        [InlineData("", false, true)]
        [InlineData("   ", false, false)]
        [InlineData("pw", true, true)]
        public void C2_PasswordRulesOfUserAndAccountingItem(string password, bool validForUser, bool validForAccountingItem)
        {
            Assert.Equal(validForUser, new LantavoUser().IsValidPassword(password));
            Assert.Equal(validForAccountingItem, new LantavoAccountingItem().IsValidPassword(password));
        }

        [Fact]
        public void C3_RoleFeatureSwitchesAndBuiltInRoles()
        {
            var role = new LantavoRole { Id = 5, DisplayName = "Copy operators" };
            role.Features.Add(Feature(1, LantavoFeature.MONO_COPY_KEY, true));
            role.Features.Add(Feature(2, LantavoFeature.COLOR_COPY_KEY, false));

            Assert.True(role.IsKeyActive(LantavoFeature.MONO_COPY_KEY));
            Assert.False(role.IsKeyActive(LantavoFeature.COLOR_COPY_KEY));
            Assert.True(role.AllowDelete);
            // A role that carries the service technician display name cannot be deleted, while an
            // ordinary role can.
            Assert.False(new LantavoRole { DisplayName = LantavoRole.SERVICE_TECHNICIAN_DISPLAY_NAME }.AllowDelete);
        }

        [Fact]
        public void C4_AccountingMergeAndValidation()
        {
            var project = Tag(LantavoAccountingTag.AccountingTagOneIdentifier, "Project");
            var closed = new LantavoAccountingItem { Id = 2, DisplayName = "Beta", IsActive = false };
            var client = Field(project, new LantavoAccountingItem { Id = 1, DisplayName = "Alpha" }, closed);
            var server = Field(project,
                new LantavoAccountingItem { Id = 1, DisplayName = "Alpha" },
                new LantavoAccountingItem { Id = 2, DisplayName = "Beta" },
                new LantavoAccountingItem { Id = 3, DisplayName = "Gamma" });

            // Merge pulls the server state into the client. Item 2 is reactivated on the client's
            // own instance, and item 3 is added. The tag's name is unchanged, so ContainerUpdated
            // stays false.
            var result = client.Merge(server);

            Assert.False(result.ContainerUpdated);
            Assert.True(result.ItemsUpdated);
            Assert.True(result.ActiveItemsUpdated);
            Assert.True(closed.IsActive);
            Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, client.ActiveItems.Select(x => x.DisplayName));

            var runs = 0;
            // The rule counts its calls and accepts any non-empty value.
            var provider = new TestAccountingValidationProvider((value, tagId) => { runs++; return !String.IsNullOrEmpty(value); });
            provider.AccountingFields.Add(new LantavoAccountingFieldContainer(project));
            var setting = Setting(provider, (project.Id, "P-100"));
            Assert.True(setting.Valid);
            // The setting shows the value that belongs to the provider's first field.
            Assert.Equal("P-100", setting.DisplayName);

            // After InitializeManually (as after deserializing) a changed and an added value each
            // still run the rule once.
            setting.InitializeManually();
            // The counter is reset after InitializeManually so that only the next two changes are
            // counted: editing an existing value and adding one with TagId 9, which has no
            // provider field.
            runs = 0;
            setting.AccountingValues[0].Value = "P-200";
            setting.AccountingValues.Add(new LantavoAccountingValue { TagId = 9 });
            Assert.Equal(2, runs);
        }

        #endregion

        #region rules and branches

        [Fact]
        public void Merge_OfEqualContainers_ReportsNoChange_AndARenameOnlyTheContainer()
        {
            var tag = Tag(LantavoAccountingTag.AccountingTagTwoIdentifier, "Department");
            var client = Field(tag, new LantavoAccountingItem { Id = 4, DisplayName = "Sales" });

            var same = client.Merge(Field(tag, new LantavoAccountingItem { Id = 4, DisplayName = "Sales" }));
            Assert.False(same.ContainerUpdated || same.ItemsUpdated || same.ActiveItemsUpdated);

            // A new tag instance with the same id but another name renames the client container.
            // Identical items leave both item flags false.
            var renamed = client.Merge(Field(Tag(tag.Id, "Cost centre"), new LantavoAccountingItem { Id = 4, DisplayName = "Sales" }));
            Assert.True(renamed.ContainerUpdated);
            Assert.False(renamed.ItemsUpdated || renamed.ActiveItemsUpdated);
            Assert.Equal("Cost centre", client.DisplayName);
        }

        [Fact]
        public void AccountingSetting_ValidatesEveryProviderField_AndShowsTheFirstFieldsValue()
        {
            // Department (second field) is required too; a missing value is checked as "".
            var provider = new TestAccountingValidationProvider((value, tagId) => !String.IsNullOrEmpty(value));
            provider.AccountingFields.Add(new LantavoAccountingFieldContainer(Tag(1, "Project")));
            provider.AccountingFields.Add(new LantavoAccountingFieldContainer(Tag(2, "Department")));

            // Only Department is given. Project's missing value is checked as an empty string and
            // fails, and DisplayName is empty because the first field has no value.
            var setting = Setting(provider, (2, "Sales"));
            Assert.False(setting.Valid);
            Assert.Equal("", setting.DisplayName);

            // Once the Project value is added, both fields pass. Valid and DisplayName reflect the
            // new value without any explicit refresh call.
            setting.AccountingValues.Add(new LantavoAccountingValue { TagId = 1, Value = "P-7" });
            Assert.True(setting.Valid);
            Assert.Equal("P-7", setting.DisplayName);
        }

        [Fact]
        public void AccountingItem_PartialCopy_SkipsTheSecretsButNotTheTag()
        {
            var tag = Tag(1, "Project");
            var source = new LantavoAccountingItem { Id = 9, DisplayName = "Alpha", Password = "pin", ClientAuthenticationSecret = new byte[] { 3 }, AccountingTag = tag };

            var copy = new LantavoAccountingItem();
            // A partial copy drops the client authentication secret but keeps the password and the
            // same tag instance. A full comparison therefore sees the missing secret.
            copy.CopyContentFrom(source, LantavoFullPartialMode.Partial);

            Assert.Null(copy.ClientAuthenticationSecret);
            Assert.Equal("pin", copy.Password);
            Assert.Same(tag, copy.AccountingTag);
            Assert.True(copy.ContentEquals(source, LantavoFullPartialMode.Partial));
            Assert.False(copy.ContentEquals(source, LantavoFullPartialMode.Full));
        }

        [Theory]
        [InlineData(null, typeof(ArgumentNullException))]
        [InlineData(" ", typeof(ArgumentException))]
        public void IsKeyActive_RejectsMissingKeys(string key, Type exceptionType)
        {
            // Users and roles reject keys the same way: a null key throws ArgumentNullException,
            // and a whitespace key throws ArgumentException.
            Assert.Throws(exceptionType, () => new LantavoUser().IsKeyActive(key));
            Assert.Throws(exceptionType, () => new LantavoRole().IsKeyActive(key));
        }

        #endregion

        /// <summary>
        /// The host's accounting rules: every field of <see cref="AccountingFields"/> is checked by one rule.
        /// </summary>
        private sealed class TestAccountingValidationProvider : ILantavoAccountingValidationProvider
        {
            /// <summary>
            /// A single rule serves every field; it receives both the value and the tag id.
            /// </summary>
            private readonly Func<string, int, bool> _rule;

            public TestAccountingValidationProvider(Func<string, int, bool> rule)
            {
                _rule = rule;
            }

            public ObservableCollection<LantavoAccountingFieldContainer> AccountingFields { get; } = new ObservableCollection<LantavoAccountingFieldContainer>();

            /// <summary>
            /// AccountingFields is not consulted here. The delegate's answer is returned directly,
            /// so each validation request is exactly one rule call.
            /// </summary>
            public bool AccountingValueValid(string value, int tagId)
            {
                return _rule(value, tagId);
            }
        }
    }
}

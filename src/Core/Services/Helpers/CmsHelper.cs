/*
 * Keeps CMS languages, translations and reference lists in the local database. The constructor and
 * Reset start a combined fetch of languages, translations and CMS module data, limited by a
 * timestamp in preferences to once per 30 minutes. Sync awaits that stored task, then always
 * refetches fuel types, vehicle types and payment methods and resets the translation cache. When
 * no translations are available, an embedded Translates.json is loaded instead.
 */
namespace TorbeZo.Core.Services.Helpers;

internal class CmsHelper
{
	private const string APP_TRANSLATION_KEY = "OG App Translations";

	private ICmsApi CmsApi { get; }

	private CmsService CmsService { get; }

	private IPreferences Preferences { get; }

	private Task CmsSyncTask { get; set; }

	public CmsHelper(ICmsApi cmsApi, CmsService cmsService, IPreferences preferences)
	{
		CmsApi = cmsApi;
		CmsService = cmsService;
		Preferences = preferences;

		CmsSyncTask = NeedToDoSync() ? Task.WhenAll([FetchLanguages(), FetchTranslates(), Freed.Core.BaseCmsModule<Freed.Core.Attributes.AzureCmsConfigurationAttribute>.SyncCms()]) : Task.CompletedTask;
	}

	private bool NeedToDoSync()
	{
		var last = Preferences.Get(nameof(CmsHelper), 0L);
		var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		// Example: last 1000 and now 2500 give 1500 seconds, which is under 1800, so there is no
		// sync.
		if (now - last < TimeSpan.FromMinutes(30).TotalSeconds) return false;

		// The time is saved before the fetch runs, so a failed sync still blocks another one for
		// 30 minutes.
		Preferences.Set(nameof(CmsHelper), now);
		return true;
	}

	public void Reset()
	{
		// Without the timestamp, last reads as 0, which forces a new sync.
		Preferences.Remove(nameof(CmsHelper));
		CmsSyncTask = NeedToDoSync() ? Task.WhenAll([FetchLanguages(), FetchTranslates(), Freed.Core.BaseCmsModule<Freed.Core.Attributes.AzureCmsConfigurationAttribute>.SyncCms()]) : Task.CompletedTask;
	}

	public async Task Sync()
	{
		await CmsSyncTask;
		await Task.WhenAll([CmsService.FetchFuelTypes(), CmsService.FetchVehicleTypes(), CmsService.FetchPaymentMethodes()]);

		TranslationController<Translation>.Instance.Reset();
	}

	private async Task FetchLanguages()
	{
		var languages = (await CmsApi.FetchLanguages().ContinueWith(task =>
			{
				// A failed call becomes an empty list, so nothing is thrown here.
				return
					!task.IsCompletedSuccessfully
						? new SAL.Responses.ListResponse<SAL.Responses.CMS.LanguageResponse>()
						: task.Result;
			}))
			.Select(i => new Language { Code = i.IsoCode, Name = i.Language, Id = i.Id.ToString() })
			.ToArray();

		Database.SaveItems(languages);
	}

	private async Task FetchTranslates()
	{
		// Finds the translation type by title, ignoring case. If none matches or the call fails,
		// the fixed fallback id is used.
		var translationTypeId = (await CmsApi.FetchTranslationTypes()
			.ContinueWith(task => !task.IsCompletedSuccessfully ? [] : task.Result)).FirstOrDefault(i => string.Equals(i.Title, APP_TRANSLATION_KEY, StringComparison.InvariantCultureIgnoreCase))?.Id ?? 1187;

		var data = TranslationResponseToTranslation((await CmsApi.FetchTranslationTypes(translationTypeId)
			.ContinueWith(task => !task.IsCompletedSuccessfully ? [] : task.Result)).ToArray());

		// An empty or failed fetch leaves the saved translations untouched.
		if (data.Length > 0) Database.SaveItems(data);

		Translation[] translations = TranslationController<Translation>.Instance.GetTranslations();
		if (translations is not null && translations.Length > 0) return;

		CheckLocalTranslates();
	}

	public static void CheckLocalTranslates()
	{
		Translation[] translations = TranslationController<Translation>.Instance.GetTranslations();
		if (translations is not null && translations.Length > 0) return;

		// Any error while reading, parsing or saving the embedded file is swallowed.
		try
		{
			var json = ModulesUtils.GetEmbeddedResource("Translates.json", typeof(Application).Assembly.FullName);
			if (string.IsNullOrEmpty(json)) return;

			var translationCategories = JsonConvert.DeserializeObject<SAL.Responses.CMS.TranslationTypeResponse[]>(json) ?? [];

			var data = TranslationResponseToTranslation(translationCategories);
			Database.SaveItems(data);

			TranslationController<Translation>.Instance.Reset();
		}
		catch
		{
			// silent fail
		}
	}

	private static Translation[] TranslationResponseToTranslation(SAL.Responses.CMS.TranslationTypeResponse[] translates)
	{
		// Example: title app_Home with language nl gives Id app_Home_nl and Key Home. Types
		// without Translations add nothing.
		return [.. translates
			.SelectMany(i => i.Translations?
				.Select(t => new Translation
				{
					Id = $"{i.Title}_{t.LangIsoCode}",
					Key = i.Title?.Replace("app_", string.Empty),
					Value = t.Value,
					LanguageCode = t.LangIsoCode
				}) ?? [])];
	}
}

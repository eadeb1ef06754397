/*
 * Records which tutorial sections the user has already seen and persists that state through
 * CacheService under the "TnC" tag. A new instance starts with all five sections unseen; Update
 * marks one as seen and saves at once.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo
{
    public class TermAndCondition
    {
        private const string TAG = "TnC";

        public Dictionary<TutorialSectionEnum, bool> Tutorials { get; set; }

        public TermAndCondition()
        {
            Tutorials = new Dictionary<TutorialSectionEnum, bool>();
            Tutorials.Add(TutorialSectionEnum.PrivacyPolicy, false); 
            Tutorials.Add(TutorialSectionEnum.HomeSection, false);
            Tutorials.Add(TutorialSectionEnum.DownloadSection, false);
            Tutorials.Add(TutorialSectionEnum.ZenvezaProductPage, false);
            Tutorials.Add(TutorialSectionEnum.ProductDetailPage, false);
        }

        public void Save()
        {
            try
            {
                CacheService.Save(this, TAG);
            }
            catch (Exception ex)
            {
                // Save errors are only logged, so callers never learn that persisting failed.
                DebugHelper.WriteLineError(ex, false);
            }
        }

        public void Update(TutorialSectionEnum tutorialEnum)
        {
            Tutorials[tutorialEnum] = true;
            Save();
        }
    }
}

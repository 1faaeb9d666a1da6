/*
 * Supplies the content for an about-us screen as a hard-coded list of MinisterModel entries, each
 * with paired English and Arabic name, title and description text and an image file name. Nothing
 * is fetched from the network. The only failure path is an exception while the list is being
 * built, which is reported and turned into a null result.
 */
using JaldeZo.Helpers;
using JaldeZo.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JaldeZo
{
    public class AboutUsBL
    {
        /// <summary>
        /// The list is built synchronously inside the method, so the task returned to the caller
        /// has already completed. The caller gets a one-entry list, or null if building the list
        /// throws.
        /// </summary>
        public async Task<List<MinisterModel>> GetMinistersData()
        {
            try
            {
                var ministers = new List<MinisterModel>()
                {
                    new MinisterModel()
                    {
                        nameEn ="H.E. Jordan Sample",
                        nameAr =" معالي سامر نموذج",
                        titleEn ="Cabinet Member and Minister of Education",
                        titleAr ="عضو مجلس الوزراء" +System.Environment.NewLine+" وزير التربية والتعليم",
                        descriptionEn ="H.E. Jordan Sample has brought his extensive years of academic and professional experiences and achievements to the Ministry when he was appointed as its Minister on July 4, 2014. \n\n\n\nHis Excellency concurrently holds several positions,namely:" +
                        "\n\n1.Chairman of the National Committee for Education, Culture and Science" +
                        "\n\n2.Chairman of the Board of Trustees of the Abu Dhabi Institute of Vocational Education and Training(ADVETI)" +
                        "\n\n3.Chairman of the Board of Directors, the Federal Authority for Government Human Resources(FAHR)" +
                        "\n\n4.Chairman of the Board of Trustees, Hamdan Bin Rashid Al Maktoum Award for Distinguished Academic Performance" +
                        "\n\n5.Member of the Board of Directors, Khalifa University of Science, Technology and Research" +
                        "\n\n6.Member of the Board of Directors, Khalifa Award for Education",

                        descriptionAr ="تقلد معالي سامر نموذج منصب وزير التربية والتعليم في الرابع من يوليو سنة 2014، واكتسب معاليه خبرات عدة على مدى مسيرة حافلة بالإنجازات الأكاديمية والمهنية، أهّلته لتولي مهامه الوزارية الحالية " +
                        "\nيشغل معاليه إلى جانب مهامه الوزارية أيضاً مناصب عدة، وهي: " +
                        "\n● رئيس اللجنة الوطنية الإماراتية للتربية والثقافة والعلوم " +
                        "\n● رئيس مجلس أمناء معهد أبوظبي للتعليم والتدريب المهني(ADVETI)" +
                        "\n● رئيس مجلس إدارة الهيئة الاتحادية للموارد البشرية الحكومية(FAHR)" +
                        "\n● رئيس مجلس أمناء جائزة حمدان بن راشد آل مكتوم للأداء التعليمي المتميز" +
                        "\n● عضو مجلس إدارة في جامعة خليفة للعلوم والدراسات والبحوث" +
                        "\n● عضو مجلس إدارة في جائزة خليفة التربوية",
                    imageUrl= "img_minister2.png"
                    }
                };

                return ministers;
            }
            catch (Exception e)
            {
                // The exception goes to CommonUtils.ReportException before null is returned, so
                // the failure is recorded even though the caller only sees null.
                CommonUtils.ReportException(e);
                return null;
            }
        }
    }
}

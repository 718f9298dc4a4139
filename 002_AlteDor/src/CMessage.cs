namespace AlteDor
{ 
    /// <summary>
    /// تعریف پیام های سیستم
    /// </summary>
    public static class CMessage
    {
        /// <summary>
        /// ثبت اطلاعات با موفقیت انجام شد
        /// </summary>
        public const string SaveSuccess = "اطلاعات با موفقیت ذخیره شد";
        /// <summary>
        /// در ثبت اطلاعاعت مشکلی وجود دارد
        /// </summary>
        public const string SaveFailed = "خطا در ثبت اطلاعات";
        /// <summary>
        /// آیا از حذف اطلاعات مطمئن هستید
        /// </summary>
        public const string DeleteQuestion = "کابر گرامی ، آیا از حذف کردن این رکورد مطمئن هستید ؟";
        /// <summary>
        /// حذف اطلاعات با موفقیت انجام شد
        /// </summary>
        public const string DeleteSuccess = "اطلاعات با موفقیت حذف شد";
        /// <summary>
        /// در حذف مشکلی وجود دارد
        /// </summary>
        public const string DeleteFailed = "خطا در حذف اطلاعات";
        /// <summary>
        /// اطلاعات مورد نظر وجود ندارد
        /// </summary>
        public const string NotFoundData = "اطلاعات یافت نشد";
        /// <summary>
        /// لطفا مجدد سعی کنید
        /// </summary>
        public const string TryAgain = "لطفا مجددا تلاش نمایید";
        /// <summary>
        /// پیغام قطع اتصال
        /// </summary>
        public const string SessionTimeOut = "زمان مدت زمان ورود شما به پایان رسیده است ، دوباره در سیستم وارد شوید";
        /// <summary>
        /// پیغام پر کردن اطلاعات خالی
        /// </summary>
        public const string FillInBlanks = "کاربر گرامی : فیلد های خالی را پر کنید";
        /// <summary>
        /// پیغام اطلاعات نامعتبر
        /// </summary>
        public const string InValidData = "کاربر گرامی  : اطلاعات وارد شده صحیح نمی باشد";
        /// <summary>
        /// لاگین نشده است
        /// </summary>
        public const string IsNotLogin = "کاربر گرامی : برای استفاده از این قسمت از نرم افزار باید لاگین کنید";
    }

}

using Xunit;

// JsonConvertDefaultSettings.CustomConfigure is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

-- 网站平台接口（070 AlneDor.WebInterface）的系统参数：平台 Web API 的地址与医院身份。
-- 本机以 stubs/DrameTix.WebApi 代替平台，监听 127.0.0.1:8095（其 App.config 的 Port）
USE alnedor;
INSERT INTO GblSetting (KeyNum, SetValue, DescRIBTION)
SELECT k, v, d FROM (
  SELECT 'WebIntfHost' AS k, '127.0.0.1' AS v, '网站平台接口地址' AS d UNION ALL
  SELECT 'WebIntfPort', '8095', '网站平台接口端口' UNION ALL
  SELECT 'WebIntfHCode', 'H0001', '网站平台医院代码' UNION ALL
  SELECT 'WebIntfHToken', 'local', '网站平台医院令牌'
) s WHERE NOT EXISTS (SELECT 1 FROM GblSetting g WHERE g.KeyNum = s.k);
